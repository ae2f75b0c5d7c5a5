/*
 * Renders the automatic-updates page as an MVC Razor view. ExecuteAsync writes a fixed sequence of
 * HTML and script literals, with localized resource strings and routed URLs placed between them,
 * to build a two-panel accordion: one panel schedules updates per product, the other shows a Kendo
 * UI grid of update log entries. In the browser, document ready first fetches installed products
 * from GetSystemProduct and builds one row per product. It then loads saved schedules from
 * GetConfigurationProduct into those rows, while the grid pages through GetUpdatesLogReport.
 * Saving collects the checked rows, posts them as JSON to SaveConfigurationProduct, shows a dialog
 * and reloads the grid.
 */
#pragma checksum "/Views/Actualizaciones/Actualizaciones.cshtml" "SHA1" "4c485ae07366f504f2cc026e3defa5ec48431816"

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Actualizaciones_Actualizaciones), @"mvc.1.0.view", @"/Views/Actualizaciones/Actualizaciones.cshtml")]
namespace AspNetCore
{
    using System;
    using System.Dynamic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line hidden

#line 3 "/Views/_ViewImports.cshtml"
using Britevex.Diagnostic.WebApp;

#line default
#line hidden

#line 4 "/Views/_ViewImports.cshtml"

#line default
#line hidden

#line 6 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 7 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 8 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 9 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 11 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 12 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 13 "/Views/Actualizaciones/Actualizaciones.cshtml"

#line default
#line hidden

#line 1 "/Views/_ViewImports.cshtml"

#line default
#line hidden

#line 2 "/Views/_ViewImports.cshtml"
using Britevex.Diagnostic.Tracking.Enums;

#line default
#line hidden

    /// <summary>
    /// Stores a SHA1 of the view source and of the imports file, so the framework can tell whether
    /// this class still matches those files.
    /// </summary>
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"4c485ae07366f504f2cc026e3defa5ec48431816", @"/Views/Actualizaciones/Actualizaciones.cshtml")]
    [Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"741a713d20a7cad4d509712f845524359038f92a", @"/Views/_ViewImports.cshtml")]
    public class Views_Actualizaciones_Actualizaciones : Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page strictly in document order: WriteLiteral emits markup unchanged, Write
        /// HTML-encodes its value, and the call order is the output order. Nothing is awaited,
        /// which is why the async-without-await warning is switched off around this method.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
            // Puts the page title into ViewData, where a layout or another view rendered in this
            // request can read it.
            ViewData["Title"] = "Actualizaciones Automáticas";
            WriteLiteral("\r\n");
            // Loads the Kendo UI script bundle and its common and default styles before any page
            // script, because the grid and dialog below call kendoGrid and kendoDialog.
            WriteLiteral(@"
<script src=""https://kendo.cdn.telerik.com/2017.3.1026/js/kendo.all.min.js""></script>

<link href=""http://cdn.kendostatic.com/2014.2.903/styles/kendo.common.min.css"" rel=""stylesheet"" />
<link href=""http://cdn.kendostatic.com/2014.2.903/styles/kendo.default.min.css"" rel=""stylesheet"" />

");
#line 14 "/Views/Actualizaciones/Actualizaciones.cshtml"
 
    // Culture name such as es-ES, used to pick the Kendo culture and message files below.
    string tlanguaje = System.Globalization.CultureInfo.CurrentCulture.Name;
    string clanguaje = System.Globalization.CultureInfo.CurrentCulture.DisplayName;

#line default
#line hidden
            WriteLiteral("\r\n<script");
            // Opens a src attribute whose prefix and suffix are the quote marks. The numbers are
            // offsets into the view source, and the final 1 is the count of value parts that
            // follow.
            BeginWriteAttribute("src", " src=\"", 769, "\"", 875, 1);
#line 32 "/Views/Actualizaciones/Actualizaciones.cshtml"
// Url.Content resolves the ~ path against the application base. For es-ES the path ends in
// cultures/kendo.culture.es-ES.min.js. The false flag marks the value as non-literal, so it is
// HTML-encoded.
WriteAttributeValue("", 775, Url.Content("~/Assets/thirdparty/KendoUI/js/2017.1.223/cultures/kendo.culture." + tlanguaje + ".min.js"), 775, 100, false);

#line default
#line hidden
            // Writes the closing quote of the src attribute.
            EndWriteAttribute();
            WriteLiteral("></script>\r\n<script");
            // Same pattern for the translated widget texts. A culture with no matching file here,
            // or in the culture script above, produces a failed script request.
            BeginWriteAttribute("src", " src=\"", 895, "\"", 1002, 1);
#line 33 "/Views/Actualizaciones/Actualizaciones.cshtml"
WriteAttributeValue("", 901, Url.Content("~/Assets/thirdparty/KendoUI/js/2017.1.223/messages/kendo.messages." + tlanguaje + ".min.js"), 901, 101, false);

#line default
#line hidden
            EndWriteAttribute();
            // The empty #dialog div is the element that getMessage turns into a Kendo dialog.
            WriteLiteral("></script>\r\n\r\n<div id=\"dialog\"></div>\r\n\r\n<h2>");
#line 38 "/Views/Actualizaciones/Actualizaciones.cshtml"
// Write HTML-encodes resource text, so markup characters in a translation show as text rather than
// becoming tags.
Write(Britevex.Diagnostic.WebApp.Properties.Resource.TitleActualizaciones);

#line default
#line hidden
            // Subtitle row, followed by the accordion whose first panel holds the update schedule.
            WriteLiteral("</h2>\r\n\r\n\r\n<div class=\"row\">\r\n    <div class=\"col-md-12\">\r\n        <p>");
#line 42 "/Views/Actualizaciones/Actualizaciones.cshtml"
      Write(Britevex.Diagnostic.WebApp.Properties.Resource.msgSubTitleAutomaticUpdates);

#line default
#line hidden
            WriteLiteral(@"</p>
    </div>
</div>

<div class=""col-md-12"">
    <div class=""row accordion-scheduler"">
        <div class=""panel-group"" id=""accordion"" role=""tablist"" aria-multiselectable=""true"">
            <div class=""panel panel-default"" id=""configureUpdates"">

                <div class=""panel-heading"">
                    <h4 class=""panel-title"">
                        <a data-toggle=""collapse"" data-parent=""#accordion"" href=""#collapseOne"">
                            <span class=""pull-right clickable""></span>
                            <i class=""glyphicon glyphicon-chevron-down"" id=""datadown""></i>
                            <strong>");
#line 53 "/Views/Actualizaciones/Actualizaciones.cshtml"
                               // Heading text of the scheduling panel.
                               Write(Britevex.Diagnostic.WebApp.Properties.Resource.actualizacionesGridTitle);

#line default
#line hidden
            WriteLiteral("</strong>\r\n                        </a>\r\n                    </h4>\r\n                </div>\r\n                \r\n");
            // collapseOne has no 'in' class, so Bootstrap renders the scheduling panel closed
            // until the heading link or the configuration button opens it.
            WriteLiteral("\r\n                <div id=\"collapseOne\" class=\"panel-collapse collapse\">\r\n                    <div class=\"panel-body\">\r\n                        <div class=\"alert alert-danger\">\r\n                            <h5 class=\"panel-title\" data-toggle=\"false\" data-parent=\"#accordion\" data-target=\"#collapseOne\">\r\n                                <a data-toggle=\"tooltip\" role=\"heading\"");
            // A zero value count writes an empty title attribute on the tooltip link.
            BeginWriteAttribute("title", " title=\"", 2728, "\"", 2736, 0);
            EndWriteAttribute();
            WriteLiteral("> <strong>");
#line 67 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                              // Warning text shown in red above the product rows.
                                                                                              Write(Britevex.Diagnostic.WebApp.Properties.Resource.strUpdateLicenseWarning);

#line default
#line hidden
            WriteLiteral("</strong></a>\r\n                            </h5>\r\n\r\n                        </div>\r\n\r\n");
            // On document ready, product rows and the log grid are both requested. The grid
            // container sits further down the page but already exists when ready fires. Products
            // come back as JSON, and each one later becomes a row inside #div_product.
            WriteLiteral("                        <div class=\"div_product\" id=\"div_product\">\r\n                            <script type=\"text/javascript\" charset=\"utf-8\">\r\n                                $(document).ready(function () {\r\n                                    getInstalledProducts(); // get installed products on the machine\r\n                                    inicialiceLogsGrid();\r\n                                });\r\n\r\n                                function getInstalledProducts() {\r\n                                    $.ajax({\r\n                                        type: \"GET\",\r\n                                        url: \"");
#line 87 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                         // Url.Action builds the GetSystemProduct address of the
                                         // Diagnosticador controller from routing. If no route
                                         // matches, it returns null and nothing is written into
                                         // the URL.
                                         Write(Url.Action("GetSystemProduct", "Diagnosticador"));

#line default
#line hidden
            // For each product, this builds one row of five column divs. The checkbox id is
            // product.Description, which is the key for both filling in saved settings and
            // building the saved payload. Descriptions therefore need to be distinct and usable as
            // element ids.
            WriteLiteral("\",\r\n                                        contentType: \"application/json\",\r\n                                        dataType: \"json\",\r\n                                        success: function (result) {\r\n\r\n                                            $.each(result, function (i, product) {\r\n                                                var configRow = \"<div class='col-md-1 pull-left'>\" +\r\n                                                                    \"<div class='form-group' style='margin-bottom:0px'>\" +\r\n                                                                            \"<label>&nbsp;</label>\" +\r\n                                                                            \"<input id='\" + product.Description +  \"' class='chkConfig' type='checkbox' style='background-color:#e0dada; height:25px; width:100px; display:table; vertical-align:middle;'>\" +\r\n                                                                    \"</div><br />\"\r\n                                                               ");
            WriteLiteral(" + \"</div >\" +\r\n\r\n                                                                \"<div class='col-md-3 pull-left'>\" +\r\n                                                                      \"<div class='form-group' style='margin-bottom:0px'>\" +\r\n                                                                            \"<label id='lblProducts' style='height:20px'>");
#line 100 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                                                                   // Localized label written into the script string.
                                                                                                                                                   // HTML encoding turns quotes into entities, so the
                                                                                                                                                   // JavaScript string literal stays closed.
                                                                                                                                                   Write(Britevex.Diagnostic.WebApp.Properties.Resource.lblProducts);

#line default
#line hidden
            // The product select holds a single option showing product.DisplayAs. It is display
            // only, because the saved key comes from the checkbox id.
            WriteLiteral(@"</label>"" +
                                                                            ""<select  id='cboxProducts' class='form-rounded cboxProducts' style='width:100%; height:34px;'>"" +
                                                                                ""<option>""  + product.DisplayAs + ""</option>""+
                                                                            ""</select>"" +
                                                                      ""</div>"" +
                                                                      ""<br />"" +
                                                                ""</div>"" +

                                                                ""<div class='col-md-2 pull-left'>"" +
                                                                    ""<div class='form-group' style='margin-bottom:0px'>"" +
                                                                            ""<label id='l");
            WriteLiteral("blDays\' style=\'height:20px\'>");
#line 116 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                                                               // Label for the weekday select.
                                                                                                                                               Write(Britevex.Diagnostic.WebApp.Properties.Resource.lblDays);

#line default
#line hidden
            // Weekday options carry numeric values, not names. setJsonConfig sends the selected
            // value as a string such as "0".
            WriteLiteral(@"</label>"" +
                                                                            ""<select id='cboxDays' class='form-rounded cboxDays' style='width:100%; height:34px'>"" +
                                                                                    ""<option value='0'>");
#line 118 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  // Value 0 pairs with Sunday, and the list runs in
                                                                                                  // order up to 6 for Saturday.
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strSunday);

#line default
#line hidden
            WriteLiteral(@"</option>"" +
                                                                                    ""<option value='1'>");
#line 119 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strMonday);

#line default
#line hidden
            WriteLiteral(@"</option>"" +
                                                                                    ""<option value='2'>");
#line 120 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strTuesday);

#line default
#line hidden
            WriteLiteral(@"</option>"" +
                                                                                    ""<option value='3'>");
#line 121 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strWednesday);

#line default
#line hidden
            WriteLiteral(@"</option>"" +
                                                                                    ""<option value='4'>");
#line 122 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strThursday);

#line default
#line hidden
            WriteLiteral(@"</option>"" +
                                                                                    ""<option value='5'>");
#line 123 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strFriday);

#line default
#line hidden
            WriteLiteral(@"</option>"" +
                                                                                    ""<option value='6'>");
#line 124 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                  // Value 6 closes the range. getConfigurationProduct
                                                                                                  // assigns a saved day to select.value, so a saved
                                                                                                  // day outside 0 to 6 leaves no option selected.
                                                                                                  Write(Britevex.Diagnostic.WebApp.Properties.Resource.strSaturday);

#line default
#line hidden
            // The hidden column holds a userId input that the user never sees.
            // getConfigurationProduct fills it from the saved settings, and setJsonConfig sends it
            // back. For a product with no saved entry, its value stays empty.
            WriteLiteral("</option>\" +\r\n\r\n                                                                            \"</select>\" +\r\n                                                                    \"</div><br/>\" +\r\n                                                                \"</div>\" +\r\n\r\n                                                                \"<div class='col-md-2 hidden'>\" +\r\n                                                                    \"<div class='form-group' style='margin-bottom: 0px'>\" +\r\n                                                                        \"<label id='lblHour' style='height: 20px'></label><br/>\" +\r\n                                                                        \"<input id='userId' name='userId' />\" +\r\n                                                                    \"</div>\" +\r\n                                                                    \"<br />\" +\r\n                                                                \"</div>\" +\r\n\r\n                                               ");
            WriteLiteral("               \"<div class='col-md - 1 pull - left'>\" +\r\n                                                                    \"<div class='form - group' style='margin - bottom: 0px'>\" +\r\n                                                                            \"<label id='lblHour' style='height: 20px'>");
#line 137 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                                                               // Label for the hour column.
                                                                                                                                               Write(Britevex.Diagnostic.WebApp.Properties.Resource.lblHour);

#line default
#line hidden
            // The time input starts at 12:00, and its value is an HH:mm string. The row string has
            // no whitespace between column divs, so nextSibling steps from one column div straight
            // to the next. Both setJsonConfig and getConfigurationProduct rely on that. After
            // every row is appended, the save button is added disabled.
            WriteLiteral(@"</label><br/>"" +
                                                                            ""<input type='time' class='hour' id='hour' name='hour' max='23:59' value='12:00' style='width: 150 %; height: 34px' />"" +
                                                                    ""</div>"" +
                                                                    ""<br />"" +
                                                             ""</div>"";

                                                              

                                                $('#div_product').append(configRow);
                                            });

                                            $('#div_product').append(""<div class='col-md-12'>"" +
                                                ""<div class='form - group' style='margin - bottom: 0px'>"" +
                                                    ""<button id='btnSaveConfig' disabled onclick='setJsonConfig()' type='button' class='btn ");
            WriteLiteral("btn-success pull-right button2\' style=\'display:block;margin-top:0px;height:34px;width:150px\'>");
#line 152 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                                                                                                                                                     // Save button caption. The button calls
                                                                                                                                                                                                                                     // setJsonConfig, defined in the script block at the
                                                                                                                                                                                                                                     // end of the page, which is loaded before any click
                                                                                                                                                                                                                                     // can happen.
                                                                                                                                                                                                                                     Write(Britevex.Diagnostic.WebApp.Properties.Resource.strSaveConfig);

#line default
#line hidden
            // The button is enabled only when at least one product arrived. With zero products it
            // stays disabled. getConfigurationProduct runs here, after the rows exist, so saved
            // values have checkboxes to match. Called earlier, it would find none. A failed
            // product request runs an empty handler and leaves the panel without rows or button.
            WriteLiteral(@"</button>"" +
                                                ""</div>"");

                                            if (result.length > 0)
                                                document.getElementById(""btnSaveConfig"").disabled = false;

                                            getConfigurationProduct(); //get configuration product updates
                                        },
                                        error: function () {

                                        }
                                    });
                                }

                                function inicialiceLogsGrid() {
                                    $(""#gridLogs"").kendoGrid({
                                        dataSource: {
                                            //type: ""odata"",
                                            transport: {
                                                read: '");
#line 175 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                 // The grid reads its rows from GetUpdatesLogReport
                                                 // of the Actualizaciones controller.
                                                 Write(Url.Action("GetUpdatesLogReport", "Actualizaciones"));

#line default
#line hidden
            // The start and end fields are parsed as dates, so the column format below applies to
            // them. Paging, filtering and sorting are set to run on the server, 20 rows per page.
            // Each page change, sort or filter therefore sends a new read request instead of
            // working on rows already loaded.
            WriteLiteral(@"'
                                            },
                                            schema: {
                                                model: {
                                                    fields: {
                                                        horaInicial: { type: ""date"" },
                                                        horaFinal: { type: ""date"" },
                                                        text: { type: ""string"" },
                                                        resultado: { type: ""string"" },
                                                        details: { type: ""object"" }
                                                    }
                                                }
                                            },
                                            pageSize: 20,
                                            serverPaging: true,
                                            serverFiltering: true,
                                            serv");
            // The pager shows a refresh button, a page-size chooser and five page-number buttons.
            // Both sorting and filtering are switched on in the grid header.
            WriteLiteral("erSorting: true\r\n                                        },\r\n                                        height: 550,\r\n                                        filterable: true,\r\n                                        sortable: true,\r\n                                        //pageable: true,\r\n                                        pageable: {\r\n                                            refresh: true,\r\n                                            pageSizes: true,\r\n                                            buttonCount: 5\r\n                                        },\r\n                                        columns: [\r\n                                            {\r\n                                                field: \"horaInicial\",\r\n                                                title: \"");
#line 205 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                    // Column titles come from resources, and the start
                                                    // and end times display as day/month/year with
                                                    // 24-hour time.
                                                    Write(Britevex.Diagnostic.WebApp.Properties.Resource.grdInitialData);

#line default
#line hidden
            WriteLiteral("\",\r\n                                                format: \"{0:dd/MM/yyyy HH:mm:ss}\",\r\n                                                width: \"100px\"\r\n                                            },\r\n                                            {\r\n                                                field: \"horaFinal\",\r\n                                                title: \"");
#line 210 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                    Write(Britevex.Diagnostic.WebApp.Properties.Resource.grdFinalDate);

#line default
#line hidden
            WriteLiteral("\",\r\n                                                format: \"{0:dd/MM/yyyy HH:mm:ss}\",\r\n                                                width: \"100px\"\r\n                                            },\r\n                                            {\r\n                                                field: \"text\",\r\n                                                title: \"");
#line 215 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                    // Title of the column showing the log entry's action
                                                    // text.
                                                    Write(Britevex.Diagnostic.WebApp.Properties.Resource.grdAction);

#line default
#line hidden
            // The result column has no field; its content comes entirely from the template that
            // follows.
            WriteLiteral("\"\r\n                                            },\r\n                                            {\r\n                                                field: \"\",\r\n                                                title: \"");
#line 218 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                    Write(Britevex.Diagnostic.WebApp.Properties.Resource.GrdResult);

#line default
#line hidden
            // #= # writes unencoded HTML. A row with resultado OK and details ["a","b"] renders as
            // OK, then a and b, each on its own line. details must be an array, because join is
            // called on it.
            WriteLiteral(@""",
                                                template: ""#=resultado + '<br />' + details.join('<br/>')#""
                                            }
                                        ]
                                    });
                                }
                            </script>
                        </div>

                        <div class=""alert alert-info"" style=""margin-top: 50px;"">
                            <h5 class=""panel-title"" data-toggle=""false"" data-parent=""#accordion"" data-target=""#collapseOne"">
                                <a data-toggle=""tooltip"" role=""heading""");
            // Empty title again, this time for the blue info note under the product rows.
            BeginWriteAttribute("title", " title=\"", 14135, "\"", 14143, 0);
            EndWriteAttribute();
            WriteLiteral("> <strong>");
#line 233 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                              // Localized note explaining update licensing.
                                                                                              Write(Britevex.Diagnostic.WebApp.Properties.Resource.strUpdateLicenseDetails);

#line default
#line hidden
            // Second accordion panel, holding the log grid.
            WriteLiteral("</strong></a>\r\n                            </h5>\r\n                        </div>\r\n\r\n                    </div>\r\n                </div>\r\n\r\n            </div>\r\n            <div class=\"panel panel-default\" id=\"updatesLog\">\r\n");
            WriteLiteral("                <div class=\"panel-heading\">\r\n                    <h4 class=\"panel-title\">\r\n                        <a data-toggle=\"collapse\" data-parent=\"#accordion\" href=\"#collapseTwo\">\r\n                            <span class=\"pull-right clickable\"></span>\r\n                            <i class=\"glyphicon glyphicon-chevron-down\" id=\"datadown\"></i>\r\n                            <strong>");
#line 249 "/Views/Actualizaciones/Actualizaciones.cshtml"
                               // Heading text of the log panel.
                               Write(Britevex.Diagnostic.WebApp.Properties.Resource.pnlTitleLogAutomaticUpdate);

#line default
#line hidden
            WriteLiteral("</strong>\r\n                        </a>\r\n                    </h4>\r\n                </div>\r\n\r\n");
            // collapseTwo carries 'in', so the log panel is open when the page loads.
            WriteLiteral("                <div id=\"collapseTwo\" class=\"panel-collapse collapse in\">\r\n                    <div class=\"panel-body\">\r\n");
            WriteLiteral("                        <div class=\"row\">\r\n");
            // Opens the scheduling panel, or the log panel if scheduling is already open; the
            // click handler sits at the end of the page.
            WriteLiteral("                            <div class=\"col-md-12 pull-left\" style=\"height: 49px;\">\r\n                                <div class=\"form-group\">\r\n                                    <button id=\"btnAccederConfiguracion\" type=\"button\" class=\"btn btn-primary pull-right\" style=\"margin-left: 10px; height: 34px; display: block;\" data-toggle=\"tooltip\" data-html=\"true\" title=\"Configuración\">");
#line 280 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                                                                                                                                                                                                                                             // Caption of the configuration button.
                                                                                                                                                                                                                                                                                                                             Write(Britevex.Diagnostic.WebApp.Properties.Resource.btnConfig);

#line default
#line hidden
            // Reloads the grid's current page from the server.
            WriteLiteral("</button>\r\n                                    <button id=\"btnRecargar\" type=\"button\" class=\"btn btn-primary pull-right\" style=\"margin-left: 10px; height: 34px; display: block;\" data-toggle=\"tooltip\" data-html=\"true\" title=\"Recargar\">");
#line 281 "/Views/Actualizaciones/Actualizaciones.cshtml"
                                                                                                                                                                                                                                                                                                                                     // Caption of the reload button.
                                                                                                                                                                                                                                                                                                                                     Write(Britevex.Diagnostic.WebApp.Properties.Resource.bntReload);

#line default
#line hidden
            // #gridLogs is where inicialiceLogsGrid builds the grid. The script after it runs as
            // soon as it is parsed, so the buttons above already exist when their handlers are
            // attached.
            WriteLiteral(@"</button>
                                </div>
                            </div>                            
                        </div>
                        <div class=""row"">
                            <div class=""col-md-12"">
                                <div id=""gridLogs""></div>
                            </div>
                        </div>
                    </div>
                </div>
            </div>
        </div>
    </div>
</div>

<script type=""text/javascript"">
    var lang = """);
#line 301 "/Views/Actualizaciones/Actualizaciones.cshtml"
           // Exposes the server's culture name to page scripts as lang.
           Write(System.Globalization.CultureInfo.CurrentCulture.Name);

#line default
#line hidden
            // setJsonConfig builds {products:[...]} from checked rows only. From each checkbox it
            // climbs two parents to the row's first column, then steps through the sibling
            // columns: product, day, hidden userId, hour. A checked row for X with Tuesday and
            // 08:30 yields productDescription X, day "2", userId "", hour "08:30". With nothing
            // checked, an empty list is still posted.
            WriteLiteral(@""";
    var dialog = $('#dialog');

    function setJsonConfig() {
        var chkConfig = document.getElementsByClassName(""chkConfig"");
        var jsonConfig = {""products"": []};

        for (i = 0; i <= chkConfig.length - 1; i++) {
            if (chkConfig[i].checked) {
                var keyNode = {};

                //get product
                var actualComponent = chkConfig[i].parentElement.parentElement.nextSibling;
                keyNode[""productDescription""] = chkConfig[i].id;

                //get day
                actualComponent = actualComponent.nextSibling;
                keyNode[""day""] = $(actualComponent).find('select')[0].value;

                actualComponent = actualComponent.nextSibling;
                keyNode[""userId""] = $(actualComponent).find('input')[0].value;

                //get hour
                actualComponent = actualComponent.nextSibling;
                keyNode[""hour""] = $(actualComponent).find('input')[0].value;

                //set object product
                jsonConfig[""products""].push(keyNode);
            }
        }

        setSaveConfig(jsonConfig);

    }

    function setSaveConfig(jsonConfig) {
        $.ajax({
            type: ""POST"",
            url: """);
#line 337 "/Views/Actualizaciones/Actualizaciones.cshtml"
             // Save target is SaveConfigurationProduct of the Actualizaciones controller.
             Write(Url.Action("SaveConfigurationProduct", "Actualizaciones"));

#line default
#line hidden
            // The body is the whole object as JSON, and the response is expected to be JSON.
            WriteLiteral("\",\r\n            data: JSON.stringify(jsonConfig),\r\n            contentType: \"application/json\",\r\n            dataType: \"json\",\r\n            success: function (result) {\r\n                getMessage(\'");
#line 341 "/Views/Actualizaciones/Actualizaciones.cshtml"
                      // Confirmation text placed inside a single-quoted script string. HTML
                      // encoding turns an apostrophe into an entity, so the literal stays closed.
                      Write(Britevex.Diagnostic.WebApp.Properties.Resource.strSaveConfiguration);

#line default
#line hidden
            // After a save, the log grid is re-read and redrawn, and the log panel is opened so
            // the user sees it.
            WriteLiteral("\');\r\n                $(\'#gridLogs\').data(\'kendoGrid\').dataSource.read();\r\n                $(\'#gridLogs\').data(\'kendoGrid\').refresh();\r\n                $(\'#collapseTwo\').collapse(\'show\');\r\n            },\r\n            error: function () {\r\n                getMessage(\'");
#line 346 "/Views/Actualizaciones/Actualizaciones.cshtml"
                      // Message shown when the save request fails.
                      Write(Britevex.Diagnostic.WebApp.Properties.Resource.strErrorToSaveConfig);

#line default
#line hidden
            // getConfigurationProduct collects the checkboxes before the request. The saved
            // schedule comes back as a list of entries, each with productDescription, day, userId
            // and hour.
            WriteLiteral(@"');
            }
        });
    }

    function getConfigurationProduct() {
        var chkConfig = document.getElementsByClassName(""chkConfig"");

        $.ajax({
            type: ""GET"",
            url: """);
#line 353 "/Views/Actualizaciones/Actualizaciones.cshtml"
             // Saved settings come from GetConfigurationProduct of the Actualizaciones controller.
             Write(Url.Action("GetConfigurationProduct", "Actualizaciones"));

#line default
#line hidden
            // Every checkbox id is compared with every saved productDescription. A match checks
            // the box and fills day, userId and hour using the same sibling walk as setJsonConfig,
            // so the two must change together if the row layout changes. Saved entries with no
            // matching row are ignored. A failed request shows an alert.
            WriteLiteral(@""",
            contentType: ""application/json"",
            dataType: ""json"",
            success: function (result) {

                for (index = 0; index <= chkConfig.length - 1; index++) {
                    for (i = 0; i <= result.length - 1; i++) {
                        if (chkConfig[index].id == result[i].productDescription) {

                            chkConfig[index].checked = true;

                            var actualComponent = chkConfig[index].parentElement.parentElement.nextSibling;

                            //set day
                            actualComponent = actualComponent.nextSibling;
                            $(actualComponent).find('select')[0].value = result[i].day;

                            //set day
                            actualComponent = actualComponent.nextSibling;
                            $(actualComponent).find('input')[");
            // The third sibling step reaches the hour column, whose time input takes the saved
            // HH:mm string.
            WriteLiteral(@"0].value = result[i].userId;

                            //set hour
                            actualComponent = actualComponent.nextSibling;
                            $(actualComponent).find('input')[0].value = result[i].hour;
                        }
                    }
                }

            },
            error: function () {
                alert(""Error"");
            }
        });
    }

    function getMessage(message) {
        $(""#dialog"").kendoDialog({
            width: ""400px"",
            title: """",
            closable: false,
            modal: true,
            content: ""<p><center><strong>"" + message + ""</strong></center><p>"",
            actions: [
                { text: '");
#line 396 "/Views/Actualizaciones/Actualizaciones.cshtml"
// Caption of the dialog's only action button.
Write(Britevex.Diagnostic.WebApp.Properties.Resource.btnOk);

#line default
#line hidden
            // getMessage re-creates the Kendo dialog on #dialog each call and opens it through the
            // cached dialog variable. It is modal with no close icon, so only the action button
            // dismisses it. toggleIcon swaps plus and minus classes in the heading of the panel
            // that just opened or closed. The configuration button shows collapseOne if it lacks
            // 'in', otherwise collapseTwo. The reload button re-reads and redraws the grid.
            WriteLiteral(@"', maxwidth: ""100px"" },
            ],
        });
        dialog.data(""kendoDialog"").open();
    };

    function toggleIcon(e) {
        $(e.target)
            .prev('.panel-heading')
            .find("".short-full"")
            .toggleClass('glyphicon-plus glyphicon-minus');
    }
    $('.panel-group').on('hidden.bs.collapse', toggleIcon);
    $('.panel-group').on('shown.bs.collapse', toggleIcon);


    $('#btnAccederConfiguracion').click(function () {
        var collapseOne = $('#collapseOne');
        if (!collapseOne.hasClass('in')) {
            $('#collapseOne').collapse('show');
        }
        else {
            $('#collapseTwo').collapse('show');
        }
    });

    $('#btnRecargar').click(function () {
        $('#gridLogs').data('kendoGrid').dataSource.read();
        $('#gridLogs').data('kendoGrid').refresh();
    });

    
    /*
        
     */

</script>

");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Injected properties are set by the view activator before ExecuteAsync runs. Their
        /// private setters leave assignment to the framework.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Url produces every Url.Content and Url.Action value written into the page.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        /// <summary>
        /// Component lets the view invoke view components; the page body never calls it.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// Json serializes values into script output; ExecuteAsync never calls it.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html is the HTML helper typed to this view's object model.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<object> Html { get; private set; }
    }
}
