/*
 * Renders the scheduler page: a product drop-down and a Monday-to-Sunday grid of checkboxes and
 * time inputs, plus inline jQuery and Kendo UI script that drives them. The assembly attribute
 * registers this class under the view path so MVC can find it when a controller returns that view.
 * ExecuteAsync writes the markup in order, putting localized text from Resource and endpoint URLs
 * from Url.Action into the HTML, script and styles. In the browser, the ready handler loads
 * products from GetSystems, and choosing one loads its schedule from GetScheduler. The save button
 * posts the schedule to NetfwInstalled, may call InstallNetFw after the user confirms, then calls
 * SetUpScheduller and SaveScheduler in that order.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Scheduler_Scheduler), @"mvc.1.0.view", @"/Views/Scheduler/Scheduler.cshtml")]
namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 1 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#line 2 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#line 3 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using Microsoft.AspNetCore.Mvc.Razor;

#line default
#line hidden
#line 4 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using Britevex.Diagnostic.WebApp.Properties;

#line default
#line hidden
#line 5 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using System.Globalization;

#line default
#line hidden
#line 6 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using System;

#line default
#line hidden
#line 7 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using System.Net.Http;

#line default
#line hidden
#line 8 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"

#line default
#line hidden
#line 11 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
using Newtonsoft.Json;

#line default
#line hidden
    /// <summary>
    /// Each attribute records a SHA1 checksum of a source file this class depends on, keyed by its
    /// path: the page itself and the shared imports file. The Razor hosting layer can compare them
    /// with the files on disk to tell whether this class still matches its sources.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"c00ef348c38e353555ba967e569d063133c0dad8", @"/Views/Scheduler/Scheduler.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"741a713d20a7cad4d509712f845524359038f92a", @"/Views/_ViewImports.cshtml")]
    public class Views_Scheduler_Scheduler : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        /// <summary>
        /// Writes the whole response in one pass, so the order of the Write and WriteLiteral calls
        /// is the order of the output. The method has no await, so the task it returns is already
        /// complete when it returns. Several literals split one JavaScript token across two calls,
        /// so edits near a call boundary must keep the joined text intact.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Stores the page title in ViewData for whatever renders around this view; nothing in
            // this page reads it back.
            ViewData["Title"] = "Scheduler";
            WriteLiteral("\r\n");
            // Kendo UI's full script loads before the culture and messages scripts below because
            // those add to the kendo object it defines. The inline script also uses jQuery ($),
            // which this page does not load, so jQuery must already be on the page before this
            // markup runs.
            WriteLiteral("\r\n<script src=\"https://kendo.cdn.telerik.com/2017.3.1026/js/kendo.all.min.js\"></script>\r\n<link href=\"http://cdn.kendostatic.com/2014.2.903/styles/kendo.common.min.css\" rel=\"stylesheet\" />\r\n<link href=\"http://cdn.kendostatic.com/2014.2.903/styles/kendo.default.min.css\" rel=\"stylesheet\" />\r\n\r\n<script");
            // Opens a src attribute that will hold one value part. The integer arguments are
            // source positions and lengths that the page base class uses for tracking; they are
            // not text that reaches the output.
            BeginWriteAttribute("src", " src=\"", 567, "\"", 722, 1);
#line 17 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
// Builds the culture script path from the current culture's name. For example, a request rendered
// under es-MX yields .../cultures/kendo.culture.es-MX.min.js. Url.Content resolves the leading ~
// against the application's path base. The false flag marks the value as an expression, so it is
// HTML-encoded when written.
WriteAttributeValue("", 573, Url.Content("~/Assets/thirdparty/KendoUI/js/2017.1.223/cultures/kendo.culture." + System.Globalization.CultureInfo.CurrentCulture.Name + ".min.js"), 573, 149, false);

#line default
#line hidden
            // Writes the closing quote of the src attribute.
            EndWriteAttribute();
            WriteLiteral("></script>\r\n<script");
            // Same pattern as the culture script above, this time for Kendo's localized widget
            // messages.
            BeginWriteAttribute("src", " src=\"", 742, "\"", 898, 1);
#line 18 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
// Uses the same culture name as the culture file, so under es-MX the path ends in
// kendo.messages.es-MX.min.js. A culture with no matching file leaves this script tag failing to
// load.
WriteAttributeValue("", 748, Url.Content("~/Assets/thirdparty/KendoUI/js/2017.1.223/messages/kendo.messages." + System.Globalization.CultureInfo.CurrentCulture.Name + ".min.js"), 748, 150, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral("></script>\r\n\r\n");
            // Header row with the localized page title and description. Each goes through Write,
            // which HTML-encodes the resource text.
            WriteLiteral(@"<div class=""row"">
    <div class=""col-md-6"">
        <br />
        <h2 class=""text-center"" style=""margin:auto"">");
#line 23 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                               Write(Resource.TitlesScheduler);

#line default
#line hidden
            WriteLiteral(@"</h2>
        <br />
        <address style=""margin-left:0px"">");
#line 25 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                            Write(Resource.DescriptionScheduler);

#line default
#line hidden
            WriteLiteral("</address>\r\n    </div>\r\n</div>\r\n\r\n");
            // Product panel. Its heading carries data-toggle="false" rather than a collapse
            // toggle, and the body has no collapse class, so the body stays open.
            WriteLiteral(@"<div class=""row"">
    <div class=""col-md-6"">
        <div class=""row accordion-scheduler"">
            <div class=""panel-group"" id=""accordion"" role=""tablist"" aria-multiselectable=""true"">
                <div class=""panel panel-default"" style=""margin-left:0px; margin-right:0px"">
");
            WriteLiteral("                    <div class=\"panel-heading\" role=\"tab\" id=\"headingOne\">\r\n                        <h4 class=\"panel-title\" data-toggle=\"false\" data-parent=\"#accordion\" data-target=\"#collapseOne\">\r\n                            <strong>");
#line 33 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                          // Heading text for the product panel, HTML-encoded like
                                          // every other Resource value written here.
                                          Write(Resource.Product);

#line default
#line hidden
            WriteLiteral("</strong>\r\n                        </h4>\r\n                    </div>\r\n\r\n");
            // The #combobox select is emitted with no options. GetSystem in the script below fills
            // it, putting a placeholder option of value "0" first. The ids accordion, headingOne
            // and collapseOne appear again in the block that follows, but they do not clash in the
            // browser because that block sits inside an HTML comment.
            WriteLiteral("                    <div id=\"collapseOne\" class=\"panel-collapse\" role=\"tabpanel\" aria-labelledby=\"headingOne\">\r\n                        <div class=\"panel-body\">\r\n                            <select required id=\"combobox\" style=\"width:92%; height:34px\"> </select>\r\n                            <br />\r\n                        </div>\r\n                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n</div> <br />\r\n\r\n");
            // Opens an HTML comment that runs to the closing marker written after the s2 label.
            // The browser therefore renders none of this panel: its SActive and STime inputs and
            // the s1 and s2 radios are absent from the page. The Resource values inside are still
            // evaluated and written on the server.
            WriteLiteral(@"<!--
<div class=""col-md-6"">
    <div class=""row accordion-scheduler"">
        <div class=""panel-group"" id=""accordion"" role=""tablist"" aria-multiselectable=""true"">
            <div class=""panel panel-default"" style=""margin-left:-15px; margin-right:15px"">

");
            WriteLiteral("                <div class=\"panel-heading\" role=\"tab\" id=\"headingOne\">\r\n                    <h4 class=\"panel-title\" data-toggle=\"false\" data-parent=\"#accordion\" data-target=\"#collapseOne\">\r\n                        <strong>");
#line 58 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                          // Heading for the panel inside the HTML comment, encoded
                                          // like the other resource text.
                                          Write(Resource.str005);

#line default
#line hidden
            WriteLiteral("</strong>\r\n                    </h4>\r\n                </div>\r\n\r\n");
            WriteLiteral("                <div id=\"collapseOne\" class=\"panel-collapse\" role=\"tabpanel\" aria-labelledby=\"headingOne\">\r\n                    <div class=\"panel-body\">\r\n\r\n");
            WriteLiteral("                        <div class=\"row\">\r\n                            <div class=\"col-md-6\" style=\"background-color:ActiveBorder\"> <strong>");
#line 66 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                                                      // Column captions for the day and hour columns of
                                                                                                                      // the grid inside the HTML comment.
                                                                                                                      Write(Resource.Day);

#line default
#line hidden
            WriteLiteral("</strong> </div>\r\n                            <div class=\"col-md-6\" style=\"background-color:ActiveBorder\"> <strong>");
#line 67 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                                                      Write(Resource.Hour);

#line default
#line hidden
            WriteLiteral("</strong> </div> <br /> <br />\r\n                        </div>\r\n\r\n");
            // Seven rows follow, Monday to Sunday, each pairing a checkbox SActiveXxx with a time
            // input STimeXxx; every one is emitted disabled.
            WriteLiteral("                        <div class=\"col-md-12\" id=\"fWeek\">\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveLun\" disabled />\r\n                                    <span>");
#line 74 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Monday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeLun\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveMar\" disabled />\r\n                                    <span>");
#line 82 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Tuesday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeMar\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveMie\" disabled />\r\n                                    <span>");
#line 90 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Wednesday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeMie\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveJue\" disabled />\r\n                                    <span>");
#line 98 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Thursday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeJue\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveVie\" disabled />\r\n                                    <span>");
#line 106 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Friday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeVie\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveSab\" disabled />\r\n                                    <span>");
#line 114 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Saturday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeSab\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <div class=\"row\">\r\n                                <div class=\"col-md-6\">\r\n                                    <input type=\"checkbox\" id=\"SActiveDom\" disabled />\r\n                                    <span>");
#line 122 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                     Write(Resource.Sunday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                </div>\r\n                                <div class=\"col-md-6\">\r\n                                    <input class=\"custom-width\" type=\"time\" id=\"STimeDom\" placeholder=\"hrs:mins\" disabled />\r\n                                </div>\r\n                            </div>\r\n                            <br />\r\n                        </div>\r\n\r\n");
            // Section caption above the s1 and s2 radio list.
            WriteLiteral("                        <div class=\"row\">\r\n                            <div class=\"col-md-12\" style=\"background-color:ActiveBorder\"> <strong>");
#line 132 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                                                      Write(Resource.str007);

#line default
#line hidden
            WriteLiteral("</strong> </div>\r\n                        </div>\r\n\r\n");
            // Both radios share the name opcionesBuscar, so the browser lets at most one of them
            // be checked at a time.
            WriteLiteral(@"                        <div class=""row"" style=""margin-top:15px"">
                            <div class=""col-md-11"" style=""margin-left:10px"">
                                <div class=""demo-section k-content"">
                                    <ul class=""fieldlist"">
                                        <li>
                                            <input type=""radio"" name=""opcionesBuscar"" id=""s1"" class=""k-radio"" disabled />
                                            <label class=""k-radio-label"" for=""s1"">");
#line 140 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                      Write(Resource.str009);

#line default
#line hidden
            WriteLiteral("</label>\r\n                                        </li>\r\n                                        <li>\r\n                                            <input type=\"radio\" name=\"opcionesBuscar\" id=\"s2\" class=\"k-radio\" disabled />\r\n                                            <label class=\"k-radio-label\" for=\"s2\">");
#line 144 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                      Write(Resource.str010);

#line default
#line hidden
            // Closes the HTML comment opened before the search panel; the markup after this point
            // is rendered.
            WriteLiteral(@"</label>
                                        </li>
                                    </ul>
                                </div>
                            </div>
                        </div>
                    </div>
                </div>
            </div>
        </div>
    </div>
</div>
-->

");
            // Installation panel. This is the grid the script reads and writes through the
            // ActiveDayInstall and HourDayInstall arrays.
            WriteLiteral(@"<div class=""row"">
    <div class=""col-md-6"">
        <div class=""row accordion-scheduler"">
            <div class=""panel-group"" id=""accordion"" role=""tablist"" aria-multiselectable=""true"">

                <div class=""panel panel-default"" style=""margin-right:0px; margin-left:0px"">

");
            // Same heading layout as the product panel, using the ids headingTwo and collapseTwo.
            WriteLiteral("                    <div class=\"panel-heading\" role=\"heading\" id=\"headingTwo\">\r\n                        <h4 class=\"panel-title\" data-toggle=\"false\" data-parent=\"#accordion\" data-target=\"#collapseTwo\">\r\n                            <strong>");
#line 159 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                          // Heading text for the installation grid.
                                          Write(Resource.str006);

#line default
#line hidden
            WriteLiteral("</strong>\r\n                        </h4>\r\n                    </div>\r\n");
            WriteLiteral("                    <div id=\"collapseTwo\" class=\"panel-collapse\" role=\"tabpanel\" aria-labelledby=\"headingTwo\">\r\n                        <div class=\"panel-body\">\r\n\r\n");
            WriteLiteral("                            <div class=\"row\">\r\n                                <div class=\"col-md-6\" style=\"background-color:ActiveBorder\"> <strong>");
#line 167 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                                                      Write(Resource.Day);

#line default
#line hidden
            WriteLiteral("</strong> </div>\r\n                                <div class=\"col-md-6\" style=\"background-color:ActiveBorder\"> <strong>");
#line 168 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                                                                                                      Write(Resource.Hour);

#line default
#line hidden
            WriteLiteral("</strong> </div> <br /> <br />\r\n                            </div>\r\n\r\n");
            // Seven rows follow, Monday to Sunday, each with checkbox IActiveXxx and time input
            // ITimeXxx, all emitted disabled. Their order matches the ActiveDayInstall and
            // HourDayInstall arrays in the script: index 0 is Monday, index 6 is Sunday, and the
            // server's Day values 1 to 7 map to index Day - 1.
            WriteLiteral("                            <div class=\"col-md-12\" style=\"margin-left:0px\">\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveLun\" disabled />\r\n                                        <span>");
#line 175 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         // Monday row: array index 0, Day 1 in the scheduler data.
                                         Write(Resource.Monday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeLun\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveMar\" disabled />\r\n                                        <span>");
#line 183 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         Write(Resource.Tuesday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeMar\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveMie\" disabled />\r\n                                        <span>");
#line 191 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         Write(Resource.Wednesday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeMie\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveJue\" disabled />\r\n                                        <span>");
#line 199 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         Write(Resource.Thursday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeJue\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveVie\" disabled />\r\n                                        <span>");
#line 207 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         Write(Resource.Friday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeVie\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveSab\" disabled />\r\n                                        <span>");
#line 215 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         Write(Resource.Saturday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeSab\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <div class=\"row\">\r\n                                    <div class=\"col-md-6\">\r\n                                        <input type=\"checkbox\" id=\"IActiveDom\" disabled />\r\n                                        <span>");
#line 223 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                         // Sunday row: array index 6, Day 7 in the scheduler data.
                                         Write(Resource.Sunday);

#line default
#line hidden
            WriteLiteral("</span>\r\n                                    </div>\r\n                                    <div class=\"col-md-6\">\r\n                                        <input class=\"custom-width\" type=\"time\" id=\"ITimeDom\" placeholder=\"hrs:mins\" disabled />\r\n                                    </div>\r\n                                </div>\r\n                                <br />\r\n                            </div>\r\n\r\n");
            WriteLiteral("\r\n");
            // Closes the installation panel and opens the row that holds the save button.
            WriteLiteral("                        </div>\r\n                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n    </div>\r\n</div>\r\n\r\n<div class=\"row\" style=\"margin-right:0px\">\r\n");
            WriteLiteral("    <div class=\"col-md-6\"");
            // An attribute with zero value parts writes only its prefix and suffix, so this
            // renders an empty style="" on the column.
            BeginWriteAttribute("style", " style=\"", 16856, "\"", 16864, 0);
            EndWriteAttribute();
            WriteLiteral(">\r\n        <input type=\"submit\" id=\"btnSave\"");
            // The button value is wrapped in single quotes. WriteAttributeValue HTML-encodes the
            // resource text, so a quote inside it cannot end the attribute early.
            BeginWriteAttribute("value", " value='", 16909, "'", 16947, 1);
#line 294 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
WriteAttributeValue("", 16917, Resource.btnSaveConfiguration, 16917, 30, false);

#line default
#line hidden
            EndWriteAttribute();
            // The ready handler disables this button on load. Only the click handler on inputs
            // re-enables it, and only once a product is chosen.
            WriteLiteral(" class=\"btn btn-primary\" />\r\n    </div>\r\n</div>\r\n\r\n");
            // #dialog hosts the Kendo dialog that GetMessage builds for each message. #window is
            // the element kendo.ui.progress covers while the save chain runs.
            WriteLiteral("<div id=\"dialog\"> </div>\r\n<div id=\"window\"></div>\r\n\r\n");
            // ActiveDayInstall and HourDayInstall are parallel seven-entry selector arrays with
            // Monday first. Every loop in this script pairs their entries by index, so their order
            // must match the markup and the server's Day numbering. On document ready the script
            // requests the product list and disables the save button.
            WriteLiteral("<script type=\"text/javascript\">\r\n\r\n    //Array schedulers.\r\n    //var ActiveDaySearch = [\'#SActiveLun\', \'#SActiveMar\', \'#SActiveMie\', \'#SActiveJue\', \'#SActiveVie\', \'#SActiveSab\', \'#SActiveDom\'];\r\n    var ActiveDayInstall = [\'#IActiveLun\', \'#IActiveMar\', \'#IActiveMie\', \'#IActiveJue\', \'#IActiveVie\', \'#IActiveSab\', \'#IActiveDom\'];\r\n    //var HourDaySearch = [\'#STimeLun\', \'#STimeMar\', \'#STimeMie\', \'#STimeJue\', \'#STimeVie\', \'#STimeSab\', \'#STimeDom\'];\r\n    var HourDayInstall = [\'#ITimeLun\', \'#ITimeMar\', \'#ITimeMie\', \'#ITimeJue\', \'#ITimeVie\', \'#ITimeSab\', \'#ITimeDom\'];\r\n\r\n    //Load de la pantalla del scheduler.\r\n    $(document).ready(function () {\r\n        GetSystem();\r\n        document.getElementById(\'btnSave\').disabled = true;\r\n    });\r\n\r\n    //Obtiene los sistemas (productos) y los muestra en el combobox.\r\n    function GetSystem() {\r\n        $(\"#combobox\").get(0).options.length = 0;\r\n\r\n        $.ajax({\r\n            type: \"GET\",\r\n            url:  \"");
#line 332 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
          // URL of the GetSystems action on the Scheduler controller, written inside the
          // JavaScript string.
          Write(Url.Action("GetSystems", "Scheduler"));

#line default
#line hidden
            // On success the list is rebuilt: placeholder option "0" first, then one option per
            // returned item, with Description as the text and ID as the value. i starts at 1 and
            // rises once per item, so it stays 1 only when the response has no items. For three
            // products the select ends with four options and i is 4. With no products, a message
            // is shown and the select is disabled. In both cases the placeholder is selected and
            // then disabled so it cannot be picked again. A failed request leaves the select
            // empty, since the error handler does nothing.
            WriteLiteral(@""",
            dataType: ""json"",
            contentType: ""application/json"",
            success: function (msg) {
                //console.log(msg);
                $(""#combobox"").get(0).options.length = 0;
                $(""#combobox"").get(0).options[0] = new Option(""Selecciona el producto."", ""0"");
                var i = 1;
                $.each(msg, function (index, item) { //Llenado del combobox.
                    $(""#combobox"").get(0).options[$(""#combobox"").get(0).options.length] = new Option(item.Description, item.ID);
                    i++;
                });

                $(""#combobox"").prop(""disabled"", false);
                if (i == 1) {
                    GetMessage(""");
#line 349 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                              // Message shown when GetSystems returns no products, placed inside a
                              // double-quoted JavaScript string.
                              Write(Resource.msgNoProductsInstalled);

#line default
#line hidden
            // Choosing a product first disables the save button, so a freshly loaded schedule
            // cannot be saved until an input is clicked. Value "0" marks the placeholder: the
            // select gets the gray empty class and nothing loads. Otherwise a GET is sent to
            // GetScheduler, and jQuery appends the data object to the query string as
            // system=<selected ID>.
            WriteLiteral(@""");
                    $(""#combobox"").prop(""disabled"", true);
                }
                $(""#combobox"").prop('selectedIndex', 0); //opcion por default, ningún sistema seleccionado.
                $(""#combobox"").find(""option[value='0']"").prop(""disabled"", true);
            },
            error: function () {
                //$(""#combobox"").get(0).options.length = 0;
                //alert(""Failed to load data"");
            }
        });
    }

    //Selección de sistema o producto en el combobox.
    $(""#combobox"").change(function () {
        document.getElementById('btnSave').disabled = true;

        //Validar el item seleccionado.
        if ($(this).val() == ""0"") {
            $(this).addClass(""empty"");
            return;
        }
        else $(this).removeClass(""empty"")

        //Cargar scheduler.
        $.ajax({
            type: ""GET"",
            url: """);
#line 376 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
            // URL of the GetScheduler action.
            Write(Url.Action("GetScheduler", "Scheduler"));

#line default
#line hidden
            // On success every install checkbox is cleared and every time input is emptied and
            // disabled, so a day missing from model.Scheduler shows as inactive. Only items with
            // Action 2 are then applied, with Day choosing the index: Day 3 sets #IActiveMie from
            // Active and #ITimeMie from Hour. The literal breaks mid-name at ActiveDayInst, and
            // the next call supplies the rest.
            WriteLiteral(@""",
            //url: ""/api/Scheduler/GetScheduler/""+ $(""#combobox"").val(),
            data: { 'system': $('#combobox :selected').val() },
            contentType: ""application/json"",
            success: function (model) {
                $.each(ActiveDayInstall, function (index, value) {
                    $(value).prop(""checked"", false);
                    $(HourDayInstall[index]).val("""");
                    $(HourDayInstall[index]).attr(""disabled"", true);
                });
                //Hora programada dia por dia y dia checkbox activo/inactivo.
                $.each(model.Scheduler, function (index, item) {
                    //Búsqueda de actualizaciones.
                    //if (item.Action == 1) {
                    //    if (item.Active == true) $(ActiveDaySearch[item.Day - 1]).prop(""checked"", ""checked""); else $(ActiveDaySearch[item.Day -1]).removeAttr(""checked""); //Obtiene el check/uncheck.
                    //    $(HourDaySearch[item.Day - 1]).val(item.Hour); //Obtiene la hora.
                    //}
                    //Instalación de actualizaciones.
                    if (item.Action == 2) {
                        if (item.Active == true) $(ActiveDayInstall[item.Day - 1]).prop(""checked"", ""checked""); else $(ActiveDayInst");
            // Completes the identifier split across the previous call. What follows is JavaScript
            // in line comments covering other Action values and the option radios.
            WriteLiteral(@"all[item.Day - 1]).removeAttr(""checked""); //Obtiene el check/uncheck.
                        $(HourDayInstall[item.Day - 1]).val(item.Hour); //Obtiene la hora.
                    }
                });

                //Opciones de Búsqueda e Instalación.
                //$.each(model.SchedulerOptions, function (index, item) {
                //    //Búsqueda.
                //    if (item.Action == 1) {
                //        Preguntar antes de descargar actualizaciones
                //        if (item.Option == 1) {
                //            $(""#s2"").removeAttr(""checked"");
                //            $(""#s1"").prop(""checked"", ""checked"");
                //        }
                //        //Solo descargar sin preguntar
                //        if (item.Option == 2) {
                //            $(""#s1"").removeAttr(""checked"");
                //            $(""#s2"").prop(""checked"", ""checked"");
                //        }
                //    }
                //    //In");
            // Still inside JavaScript line comments; this call only continues the text started
            // before it.
            WriteLiteral(@"stalación.
                //    if (item.Action == 2) {
                //        //Preguntar antes de instalar actualizaciones
                //        if (item.Option == 1) {
                //            $(""#i2"").removeAttr(""checked"");
                //            $(""#i1"").prop(""checked"", ""checked"");
                //        }
                //        //Solo instalar sin preguntar
                //        if (item.Option == 2) {
                //            $(""#i1"").removeAttr(""checked"");
                //            $(""#i2"").prop(""checked"", ""checked"");
                //        }
                //    }
                //});

                //Habilitar los elementos en pantalla.
                //$.each(ActiveDaySearch, function (index, value) {
                //    $(value).removeAttr(""disabled"");
                //    $.each(HourDaySearch, function (index1, value1) {
                //        if (index == index1 && $(value).prop(""checked"") == true) {
                //     ");
            // The loop enables each install checkbox, then enables a time input only when its
            // index matches a checked box, so unchecked days keep empty, disabled times. The save
            // handler that follows builds the request. The literal ends mid-comment at //Val and
            // continues in the next call.
            WriteLiteral(@"       $(value1).removeAttr('disabled');
                //        }
                //    });
                //});
                $.each(ActiveDayInstall, function (index, value) {
                    $(value).removeAttr(""disabled"");
                    $.each(HourDayInstall, function (index1, value1) {
                        if (index == index1 && $(value).prop(""checked"") == true) {
                            $(value1).removeAttr('disabled');
                        }
                    });
                });
                //$(""#s1"").removeAttr(""disabled"");
                //$(""#s2"").removeAttr(""disabled"");
                $(""#i1"").removeAttr(""disabled"");
                $(""#i2"").removeAttr(""disabled"");
                //----
            },
        });
    });

    //Envia al controlador la configuración del scheduler el cual es responsable de guardarla en la base de datos.
    $(""#btnSave"").click(function (e) {
        var data = {};
        var ended = false;
        //Val");
            // Validation before saving: for indexes 0 to 6, the first checked day with an empty
            // time stops the loop and blocks the save. A browser time input reports an empty value
            // both when left blank and when only partly filled, so this check catches either case.
            WriteLiteral(@"idar que se tenga datos en los checkbox activos (busqueda).
        for (var i = 0; i <= 6; i++) {
            //if ($(ActiveDaySearch[i]).prop(""checked"") == true && $(HourDaySearch[i]).val().length == 0) {
            //    ended = true;
            //    break;
            //}
            if ($(ActiveDayInstall[i]).prop(""checked"") == true && $(HourDayInstall[i]).val().length == 0) {
                ended = true;
                break;
            }
        }
        if (ended) {
            GetMessage(""");
#line 463 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
              // Message for a checked day with no usable time, written inside the JavaScript
              // string.
              Write(Resource.IncorrectTimeFormat);

#line default
#line hidden
            // After validation, the progress overlay is shown and the payload is built, with each
            // selector minus its # as a key. For example, Monday checked at 08:30 and Tuesday
            // unchecked give IActiveLun: true, ITimeLun: "08:30", IActiveMar: false, ITimeMar: "".
            // system holds the selected product ID as a string. The payload goes to NetfwInstalled
            // as a synchronous POST, so the handler waits for the reply.
            WriteLiteral(@""");
            return;
        }

        kendo.ui.progress($(""#window""), true);

        //Scheduler. -------------------------------------
        //HORA PROGRAMADA dia por dia de busqueda e instalación.
        for (var i = 0; i <= 6; i++) {
            //data[ActiveDaySearch[i].replace('#', '')] = $(ActiveDaySearch[i]).prop(""checked"") ? true : false //Search check
            data[ActiveDayInstall[i].replace('#', '')] = $(ActiveDayInstall[i]).prop(""checked"") ? true : false //Install check
            //data[HourDaySearch[i].replace('#', '')] = $(HourDaySearch[i]).val() //Search input
            data[HourDayInstall[i].replace('#', '')] = $(HourDayInstall[i]).val() //Install input
        }

        //Scheduler Options. ----------------------------
        //data.SOption = $(""#s1"").prop(""checked"") ? 1 : 2;
        //data.IOption = $(""#i1"").prop(""checked"") ? 1 : 2;

        //Sistema(producto).

        data.system = $(""#combobox"").val();

        $.ajax({
            url: """);
#line 486 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
              // URL of the NetfwInstalled action. It receives the same JSON payload that is later
              // saved.
              Write(Url.Action("NetfwInstalled", "Scheduler"));

#line default
#line hidden
            // A reply that compares loosely equal to false, such as false or 0, opens a confirm
            // dialog. Any other reply goes straight to setup and save.
            WriteLiteral("\",\r\n            type: \"POST\",\r\n            contentType: \"application/json\",\r\n            data: JSON.stringify(data),\r\n            async: false,\r\n            success: function (result) {\r\n                if (result == false) {\r\n                    kendo.confirm(\"");
#line 492 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                // Confirm text. kendo.confirm returns a promise whose then
                                // callback runs only when the user accepts, so cancelling ends the
                                // chain with nothing saved.
                                Write(Resource.ConfirmToInstallNetFramework);

#line default
#line hidden
            WriteLiteral("\").then(function () {\r\n                        $.ajax({\r\n                            url: \"");
#line 494 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                  // On acceptance, InstallNetFw is posted with no body. On
                                  // success, SetUpScheduller runs first, and SaveScheduler runs
                                  // only if it returned true, using the data object captured from
                                  // the click handler.
                                  Write(Url.Action("InstallNetFw", "Scheduler"));

#line default
#line hidden
            WriteLiteral("\",\r\n                            type: \"POST\",\r\n                            contentType: \"application/json\",\r\n                            async: false,\r\n                            success: function () {\r\n                                if (SetUpScheduller()) {\r\n                                    SaveScheduler(data);\r\n                                }\r\n                            },\r\n                            error: function () {\r\n                                GetMessage(\"");
#line 504 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                                              // Shown when the InstallNetFw request fails; no
                                              // setup or save follows.
                                              Write(Resource.ErrorInstallingNetFw);

#line default
#line hidden
            // When no confirm is needed, setup and save run inside the synchronous NetfwInstalled
            // call. The overlay is hidden as soon as that call returns. When the confirm dialog is
            // shown, its install, setup and save calls run later, after the overlay is gone.
            // SetUpScheduller posts with no body and returns true only on success; async: false is
            // what lets returns be set before the function returns it.
            WriteLiteral("\");\r\n                            }\r\n                        });\r\n                    });\r\n                }\r\n                else {\r\n                    if (SetUpScheduller()) {\r\n                        SaveScheduler(data);\r\n                    }\r\n                }\r\n            }\r\n        });\r\n\r\n        kendo.ui.progress($(\"#window\"), false);\r\n\r\n    });\r\n\r\n    var SetUpScheduller = function () {\r\n        var returns = false;\r\n        $.ajax({\r\n            url: \"");
#line 524 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
              // URL of the SetUpScheduller action.
              Write(Url.Action("SetUpScheduller", "Scheduler"));

#line default
#line hidden
            // SaveScheduler posts the payload as JSON, also synchronously. On success it shows the
            // saved message and returns true; on failure it shows nothing and returns false.
            WriteLiteral("\",\r\n            type: \"POST\",\r\n            contentType: \"application/json\",\r\n            async: false,\r\n            success: function () {\r\n                returns = true;\r\n            }\r\n        });\r\n        return returns;\r\n    };\r\n\r\n    var SaveScheduler = function (data) {\r\n        var returns = false;\r\n        $.ajax({\r\n            url: \"");
#line 537 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
              // URL of the SaveScheduler action.
              Write(Url.Action("SaveScheduler", "Scheduler"));

#line default
#line hidden
            WriteLiteral("\",\r\n            type: \"POST\",\r\n            contentType: \"application/json\",\r\n            data: JSON.stringify(data),\r\n            async: false,\r\n            success: function () {\r\n                GetMessage(\"");
#line 542 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                          // Confirmation message shown after a successful save.
                          Write(Resource.ConfigSavedSuccessFully);

#line default
#line hidden
            // GetMessage turns #dialog into a modal Kendo dialog without a close icon, puts the
            // message inside the content HTML, and opens it with a single action button. It is
            // called again on the same element for each message and always returns true.
            WriteLiteral("\");\r\n                returns = true;\r\n            }\r\n        });\r\n        return returns;\r\n    };\r\n\r\n    //Mensages de error.\r\n    function GetMessage(message) {\r\n        var dialog = $(\'#dialog\');\r\n        dialog.kendoDialog({\r\n            width: \"400px\",\r\n            title: \"\",\r\n            closable: false,\r\n            modal: true,\r\n            content: \"<p><center><strong>\" + message + \"</strong></center><p>\",\r\n            actions: [\r\n                { text: \'");
#line 551 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
                     // Button text for the dialog, inside a single-quoted JavaScript string.
                     Write(Resource.btnOk);

#line default
#line hidden
            // On the save button, handlers run in registration order. The btnSave handler runs
            // first. Then the input:input handler re-enables submit inputs when the selected value
            // is not 0. Last, the input:submit handler disables them again. Clicking any other
            // input, such as a day checkbox, only enables the button, so any change makes saving
            // possible. The placeholder value "0" compares equal to 0, so with no product chosen
            // the button stays disabled. ValidCheck enables the paired time input for a checked
            // box; for an unchecked box it clears and disables it.
            WriteLiteral("\', maxwidth: \"100px\" },\r\n            ],\r\n        });\r\n        dialog.data(\"kendoDialog\").open();\r\n        return true;\r\n    };\r\n\r\n     //Habilita el BOTóN de guardado al modificar algo de la pantalla.\r\n    $(\"input:input\").on(\"click\", function () {\r\n        if ($(\"#combobox :selected\").val() != 0) {\r\n            $(\"input[type=submit]\").removeAttr(\"disabled\");\r\n        }\r\n    });\r\n\r\n    //Desactiva el Botón \"Guardar configuración\" al presionarlo.\r\n    $(\"input:submit\").on(\"click\", function () {\r\n        $(\"input[type=submit]\").attr(\"disabled\", \"true\");\r\n    });\r\n\r\n    //Color Background cuando boton desactivado.\r\n    $(\".btn btn-primary\").click(function () {\r\n        $(\"input[type=submit]\").attr(\"disabled\", \"disabled\");\r\n        $(\"input[type=submit]\").css(\"background-color\", \"gray\");\r\n    });\r\n\r\n    //Dependiendo del check pulsado valida si se activa el input correspondiente a la hora.\r\n    function ValidCheck(iday, itime) {\r\n        if ($(iday).prop(\"checked\") == true) {\r\n            $(itime).removeAttr(\"dis");
            // Completes the attribute name "disabled" split across the previous call. Each install
            // checkbox is then bound to ValidCheck with the time input of the same index, so
            // checking Wednesday (index 2) toggles only #ITimeMie.
            WriteLiteral("abled\");\r\n        }\r\n        else {\r\n            $(itime).val(\"\");\r\n            $(itime).attr(\"disabled\", true);\r\n        }\r\n        //console.log(JSON.stringify(ActiveDaySearch[0]));\r\n    };\r\n    //Search\r\n    //$.each(ActiveDaySearch, function (index, item)\r\n    //{\r\n    //    $(item).click(function () {\r\n    //        ValidCheck(item, HourDaySearch[index]);\r\n    //    });\r\n    //}\r\n    //);\r\n    //Install\r\n    $.each(ActiveDayInstall, function (index, item) {\r\n        $(item).click(function () {\r\n            ValidCheck(item, HourDayInstall[index]);\r\n        });\r\n    }\r\n    );\r\n</script>\r\n\r\n");
            // Page styles. The confirm dialog's title bar shows titleConfirmToInstall through a
            // ::before rule, and the dialog's own title element is collapsed, so the resource text
            // is the title the user sees.
            WriteLiteral("<style>\r\n\r\n    .k-confirm .k-window-titlebar::before {\r\n        content:  \'");
#line 623 "C:\Users\devuser\Documents\Visual Studio DIAGNOSTICO 2017_LATEST\Britevex.Diagnostic.WebApp\Properties\Diagnostic.WebApp.Views.RazorGenerator\Views\Scheduler\Scheduler.cshtml"
               // Resource text placed inside a single-quoted CSS string to serve as the ::before
               // content.
               Write(Resource.titleConfirmToInstall);

#line default
#line hidden
            // .custom-width sizes the time inputs, .empty grays the select while the placeholder
            // is chosen, and select:disabled shades the list when no products exist.
            WriteLiteral("\';\r\n        }\r\n\r\n    .k-confirm .k-window-titlebar .k-dialog-title {\r\n        visibility: collapse;\r\n    }\r\n\r\n    .fieldlist {\r\n        margin: 0 0 -1em;\r\n        padding: 0;\r\n    }\r\n    .fieldlist li {\r\n            list-style: none;\r\n            padding-bottom: 1em;\r\n    }\r\n    .custom-width {\r\n        width: 220px;\r\n    }\r\n    selected option {\r\n        color: black;\r\n    }\r\n    disabled option {\r\n        color: gray;\r\n    }\r\n    .empty {\r\n        color: gray;\r\n    }\r\n\r\n    select:disabled {\r\n        background-color: #ebebe4;\r\n    }\r\n</style>\r\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Properties marked RazorInject are set by the view activator before ExecuteAsync runs.
        /// Url supplies Url.Content and Url.Action above, so it must be set before rendering.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
