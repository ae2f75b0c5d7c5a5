#pragma warning disable 1591

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Actualizador_Actualizador), @"mvc.1.0.view", @"/Views/Actualizador/Actualizador.cshtml")]
namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    #line 1 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Http;

    #line default
    #line hidden
    #line 2 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc;

    #line default
    #line hidden
    #line 3 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Rendering;

    #line default
    #line hidden
    #line 4 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.ViewFeatures;

    #line default
    #line hidden
    #line 5 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Mvc.Routing;

    #line default
    #line hidden
    #line 6 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.AspNetCore.Authorization;

    #line default
    #line hidden
    #line 7 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Microsoft.Extensions.Configuration;

    #line default
    #line hidden
    #line 8 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #line 9 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"

    #line default
    #line hidden
    #line 10 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Britevex.Diagnostic.WebApp.Properties;

    #line default
    #line hidden
    #line 11 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"
    using Britevex.Diagnostic.WebApp;

    #line default
    #line hidden
    #line 12 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\_ViewImports.cshtml"

    #line default
    #line hidden
	[Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"499f185b2028990936c243c0ea8664c0980d2e3e", @"/Views/Actualizador/Actualizador.cshtml")]
	[Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"741a713d20a7cad4d509712f845524359038f92a", @"/Views/_ViewImports.cshtml")]
    public class Views_Actualizador_Actualizador : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes the page to the response in document order, alternating WriteLiteral for fixed
        /// markup and script with Write for values. WriteLiteral sends its text unchanged while
        /// Write encodes it, which matters wherever a value lands inside a script string below. The
        /// method contains no await, so it runs to the end synchronously and returns a task that is
        /// already complete.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#line 3 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
  
    // Puts the page title into ViewData, the dictionary a layout page reads its title from; the
    // value is fixed text and does not change with the culture.
    ViewData["Title"] = "Actualizador";

#line default
#line hidden
            WriteLiteral("\r\n");
            // Loads the Kendo UI script and its common and default stylesheets. The culture and
            // message scripts written next extend the kendo object that this script creates, so
            // this tag must stay ahead of them, and jQuery, which Kendo UI is built on, must
            // already be on the page before it.
            WriteLiteral(@"
<script src=""https://kendo.cdn.telerik.com/2017.3.1026/js/kendo.all.min.js""></script>

<link href=""http://cdn.kendostatic.com/2014.2.903/styles/kendo.common.min.css"" rel=""stylesheet"" />
<link href=""http://cdn.kendostatic.com/2014.2.903/styles/kendo.default.min.css"" rel=""stylesheet"" />

");
            WriteLiteral("\r\n");
#line 14 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
  
    // Name of the current request culture, in the form es-MX or en-US; it selects the Kendo UI
    // culture and message files below, so with es-MX the first path ends in
    // kendo.culture.es-MX.min.js.
    var culture = System.Globalization.CultureInfo.CurrentCulture.Name;
    var cultureName = System.Globalization.CultureInfo.CurrentCulture.DisplayName;

#line default
#line hidden
            WriteLiteral("\r\n<script");
            BeginWriteAttribute("src", " src=\"", 788, "\"", 894, 1);
#line 18 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
// Url.Content resolves the leading ~ against the application's base path, so the script still
// loads when the site runs under a virtual directory. The culture name is pasted into the file
// name as it is, so each culture the site serves needs a file with that exact name; a missing one
// gives a failed script request while the rest of the page still renders.
WriteAttributeValue("", 794, Url.Content("~/Assets/thirdparty/KendoUI/js/2017.1.223/cultures/kendo.culture." + culture + ".min.js"), 794, 100, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral("></script>\r\n<script");
            BeginWriteAttribute("src", " src=\"", 914, "\"", 1021, 1);
#line 19 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
// Same pattern for the message file, which carries the translated texts of the Kendo UI widgets;
// its name also has to match the culture name exactly.
WriteAttributeValue("", 920, Url.Content("~/Assets/thirdparty/KendoUI/js/2017.1.223/messages/kendo.messages." + culture + ".min.js"), 920, 101, false);

#line default
#line hidden
            EndWriteAttribute();
            // These empty divs are hosts that the script later turns into widgets: bar becomes the
            // modal status window used by updateProgress, and dialog, dialog1 and dialog2 host the
            // warning and input dialogs. The script finds them by id, so renaming one here needs
            // the same change in every selector that uses it.
            WriteLiteral(@"></script>

<div id=""bar""></div>
<div id=""dialog""></div>
<div id=""dialog1""></div>
<div id=""dialog2""></div>

<h2>");
#line 24 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
// Write HTML-encodes its value, so a quote becomes &quot; and an apostrophe &#x27;. That keeps
// resource text from ending a markup attribute or a quoted script string.
Write(Resource.TitlesUpdater);

#line default
#line hidden
            WriteLiteral("</h2>\r\n\r\n");
            WriteLiteral("<div class=\"row\">\r\n    <div class=\"col-md-12\">\r\n        <p>");
#line 28 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
       Write(Resource.msgFindUpdates);

#line default
#line hidden
            WriteLiteral("</p>\r\n        <p><input type=\"button\" id=\"btnFindUpdates\"");
            BeginWriteAttribute("value", " value=\"", 1572, "\"", 1604, 1);
#line 29 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
// The button label is written as an attribute value and encoded, so a quote in the resource text
// cannot end the value attribute. The id btnFindUpdates is what the script's click handler binds
// to; diagnoseAfterUpdate also clicks it after a finished update so the grid is read again.
WriteAttributeValue("", 1580, Resource.btnFindUpdates, 1580, 24, false);

#line default
#line hidden
            EndWriteAttribute();
            WriteLiteral(" class=\"btn btn-primary\" /></p>\r\n    </div>\r\n</div>\r\n\r\n<div class=\"col-md-12\">\r\n    <div class=\"row accordion-scheduler\">\r\n        <div class=\"panel-group\" id=\"accordion\" role=\"tablist\" aria-multiselectable=\"true\">\r\n            <div class=\"panel panel-default\">\r\n                <div class=\"panel-heading\" role=\"tab\" id=\"headingOne\">\r\n                    <h4 class=\"panel-title\" data-toggle=\"false\" data-parent=\"#accordion\" data-target=\"#collapseOne\">\r\n                        <a data-toggle=\"tooltip\" role=\"heading\"");
            BeginWriteAttribute("title", " title=\"", 2121, "\"", 2129, 0);
            EndWriteAttribute();
            WriteLiteral("> <strong>");
#line 36 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                             Write(Resource.updaterGridTitle);

#line default
#line hidden
            WriteLiteral("</strong></a>\r\n                    </h4>\r\n                </div>\r\n                <div id=\"collapseOne\" class=\"panel-collapse\" role=\"tabpanel\" aria-labelledby=\"headingOne\">\r\n                    <div class=\"panel-body\">\r\n");
            // The text/x-kendo-template type keeps the browser from running this block as script.
            // The grid passes its inner HTML through kendo.template to build the toolbar, and
            // since the block holds nothing the toolbar renders empty.
            WriteLiteral("\r\n                        <script id=\"template\" type=\"text/x-kendo-template\">\r\n");
            // Page-level state shared by the functions below. dataItemSelected is the grid row
            // whose install button was clicked; updateResultList wraps the rows to install in an
            // updateResult array and is posted to both DownloadUpdate and Update; dialog, dialog1
            // and dialog2 are jQuery wrappers around the host divs written above and are reused
            // for every prompt.
            WriteLiteral("                        </script>\r\n\r\n                        <div id=\"grid\"></div>\r\n                        <div id=\"details\">\r\n                        </div>\r\n\r\n                        <script>\r\n\r\n                            var versiones = [];\r\n                            var dialog = $(\"#dialog\");\r\n                            var dialog1 = $(\"#dialog1\");\r\n                            var dialog2 = $(\"#dialog2\");\r\n                            var dataItem = null;\r\n                            var dataItemSelected = null;\r\n                            var updateResultList = null;\r\n                            var lang = \"");
#line 75 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                  // The culture name lands inside a double-quoted script string.
                                  // ok, cancel and msgof then pick Spanish or English by testing
                                  // whether that name contains es, so es-MX yields Aceptar,
                                  // Cancelar and de, while en-US yields Ok, Cancel and of.
                                  Write(System.Globalization.CultureInfo.CurrentCulture.Name);

#line default
#line hidden
            // productSelected gathers the values later posted to CompleteInstallation and used by
            // the SQL steps. Product and FullVersion are set in showDetails, Version in
            // validLicense, SqlInstance and SqlPass in update when IsSQLUpdate is true, and
            // InstanceName, which is not among the starting fields, is added by
            // SQLCheckAndInstall. Everything after this point runs inside the document-ready
            // callback, so the functions declared there are local to it and can only be reached
            // through the handlers it binds.
            WriteLiteral(@""";
                            var ok = lang.includes(""es"") ? ""Aceptar"" : ""Ok"";
                            var cancel = lang.includes(""es"") ? ""Cancelar"" : ""Cancel"";
                            var msgof = lang.includes(""es"") ? "" de "" : "" of "";
                            var productSelected= {
                                Product: """",
                                Version: """",
                                IsSQLUpdate: false,
                                SqlInstance: """",
                                SqlPass: """",
                                FullVersion: """"
                            };
                            var cType = ""application/json; charset=utf-8"";
                            
                            $(document).ready(function () {
                                $(""#grid"").kendoGrid({

                                    //Added a template to the toolbar
                                    toolbar: [
                                        { template: kendo");
            WriteLiteral(".template($(\"#template\").html()) }\r\n                                    ],\r\n                                    dataBound: onDataBound,\r\n                                    dataSource: {\r\n                                        transport: {\r\n                                            read: {\r\n                                                url: \"");
#line 105 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                 // Url.Action builds the URL of the
                                                 // GetProductVersions action of the Actualizador
                                                 // controller from the app's routes, so the script
                                                 // receives a path that matches the current routing;
                                                 // the path is encoded by Write, which leaves an
                                                 // ordinary URL unchanged. The grid reads its rows
                                                 // from this URL with GET.
                                                 Write(Url.Action("GetProductVersions", "Actualizador"));

#line default
#line hidden
            // The four string fields are the row properties the script reads later: Producto,
            // VersionLocal and VersionActualizable are tested in showDetails and validLicense, and
            // all four are searched by the btnSearch filter. pageSize 20 is only the starting page
            // size, since the pager lets the user pick another.
            WriteLiteral(@""",
                                                dataType: ""json"",
                                                type: ""GET"",
                                                contentType: cType
                                            }
                                        },
                                        schema: {
                                            model: {
                                                fields: {
                                                    Producto: { type: ""string"" },
                                                    VersionLocal: { type: ""string"" },
                                                    VersionActualizable: { type: ""string"" },
                                                    TipoInstalacion: { type: ""string"" }
                                                }
                                            }
                                        },
                                        pageSize: 20,
                  ");
            // With paging, filtering and sorting all set to the server, each page change, sort or
            // column filter triggers a new GET to the read URL carrying those settings, and the
            // server has to apply them; the grid does not sort or filter the rows it already
            // holds. height 500 fixes the grid's height, so longer pages scroll inside it.
            WriteLiteral("                      serverPaging: true,\r\n                                        serverFiltering: true,\r\n                                        serverSorting: true\r\n                                    },\r\n                                    height: 500,\r\n                                    sortable: true,\r\n                                    reorderable: false,\r\n                                    groupable: false,\r\n                                    resizable: true,\r\n                                    filterable: true,\r\n                                    columnMenu: true,\r\n                                    pageable: {\r\n                                        refresh: false,\r\n                                        pageSizes: true,\r\n                                        buttonCount: 5\r\n                                    },\r\n                                    columns: [{\r\n                                        field: \"Producto\",\r\n                                        title: \"");
#line 142 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                          Write(Resource.updaterProduct);

#line default
#line hidden
            WriteLiteral("\",\r\n                                        width: 200, height: 50\r\n                                    },\r\n                                    {\r\n                                        field: \"VersionLocal\",\r\n                                        title: \"");
#line 146 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                          Write(Resource.updaterLocalVersion);

#line default
#line hidden
            WriteLiteral("\",\r\n                                        width: 150, height: 50\r\n                                    },\r\n                                    {\r\n                                        field: \"VersionActualizable\",\r\n                                        title: \"");
#line 150 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                          Write(Resource.updaterNewVersion);

#line default
#line hidden
            WriteLiteral("\",\r\n                                        width: 150, height: 50\r\n                                    },\r\n                                    {\r\n                                        field: \"TipoInstalacion\",\r\n                                        title: \"");
#line 154 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                          // Html.Raw writes the resource text unencoded, so markup
                                          // in it reaches the column header as HTML. The text sits
                                          // between double quotes in the script, so it must not
                                          // contain a double quote or a line break.
                                          Write(Html.Raw(@Resource.updaterInstallationType));

#line default
#line hidden
            WriteLiteral("\",\r\n                                        width: 200, height: 50\r\n                                    },\r\n                                        { command: { text: \"");
#line 156 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                     // The command column adds one button per row, and
                                                     // its label is written raw like the header above.
                                                     // Kendo UI calls showDetails with the click event
                                                     // and with this bound to the grid, which is why
                                                     // showDetails can call this.dataItem to get the
                                                     // clicked row.
                                                     Write(Html.Raw(@Resource.updaterInstallBtn));

#line default
#line hidden
            // After every data load each column is auto-fitted to its content, which replaces the
            // widths given in the column list. wnd is the hidden modal details window that
            // DisplayError opens to show messages. span and progressbar are markup snippets added
            // to status texts, and progressbar's div is the element showProgressIcon looks for.
            WriteLiteral("\", click: showDetails, title: \" \", width: \"180px\" } }\r\n                                    ]\r\n                                });\r\n\r\n                                //On DataBound.\r\n                                function onDataBound() {\r\n                                    //Autofit all columns (width).\r\n                                    var grid = $(\"#grid\").data(\"kendoGrid\");\r\n                                    for (var i = 0; i < grid.columns.length; i++) {\r\n                                        grid.autoFitColumn(i);\r\n                                    }\r\n                                }\r\n\r\n                                var span = \"<div style='height:75px'/>\";\r\n                                var progressbar = '<div id=\"progressbar\"></div>';\r\n\r\n                                wnd = $(\"#details\")\r\n                                    .kendoWindow({\r\n                                        title: \"");
#line 173 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                          Write(Resource.updaterUpdateProgress);

#line default
#line hidden
            // bar is the modal status window used by updateProgress and closed by nearly every
            // step. With no actions the user cannot close it, so it stays until the script calls
            // close; its fixed position keeps it in place while the page scrolls.
            WriteLiteral("\",\r\n                                        modal: true,\r\n                                        visible: false,\r\n                                        resizable: false,\r\n                                        width: 300\r\n                                }).data(\"kendoWindow\");\r\n\r\n                                $(\"#bar\").kendoWindow({\r\n                                        title: \"");
#line 180 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                          Write(Resource.updaterUpdateProgress);

#line default
#line hidden
            // Clearing the data first empties the grid at once; read then asks the server again
            // with the grid's current page, sort and filter, so the list refreshes without the
            // user leaving the page they were on.
            WriteLiteral("\",\r\n                                        modal: true,\r\n                                        visible: false,\r\n                                        width: 450,\r\n                                        scrollable: false,\r\n                                        actions: {}, //for remove X in window\r\n                                        resizable: false,\r\n                                        position: \'fixed\',\r\n                                        margin: \'auto\',\r\n                                        top: \'30%\'\r\n                                });\r\n\r\n                                //detailsTemplate = kendo.template($(\"#template\").html());\r\n                                //var dialog1 = $(\'#dialog1\');\r\n\r\n                                //Click al botón de buscar actualizaciones\r\n                                $(\"#btnFindUpdates\").click(function () {\r\n\r\n                                    $(\"#grid\").data(\'kendoGrid\').dataSource.data([]);\r\n                                    $(\'#grid\').data(\'");
            // getMessage builds a dialog on dialog1 each time it is called and opens it. The
            // message goes into the content as HTML, centred in bold, and the single Ok button
            // closes the dialog. The SQL checks call it for every input problem they find.
            WriteLiteral("kendoGrid\').dataSource.read();\r\n\r\n                                });\r\n\r\n                                //Helper para manejo de mensajes\r\n                                function getMessage(message) {\r\n                                    dialog1.kendoDialog({\r\n                                        width: \"400px\",\r\n                                        title: \"\",\r\n                                        closable: false,\r\n                                        modal: true,\r\n                                        content: \"<p><center><strong>\" + message + \"</strong></center><p>\",\r\n                                        actions: [\r\n                                            { text: \"Ok\", maxwidth: \"100px\" },\r\n                                        ],\r\n                                    });\r\n                                    dialog1.data(\"kendoDialog\").open();\r\n                                };\r\n\r\n                                // check if system is currently in use\r\n                                ");
            // Sends the product name as a JSON string and waits: async false blocks the browser
            // until the answer arrives, which lets the function return the value the success
            // callback stored. The result starts as true, so a failed request counts as in use and
            // showDetails stops with the open-products warning.
            WriteLiteral("function validationIsSystemInUse(system) {\r\n                                    var ii = true;\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"POST\",\r\n                                        url: \"");
#line 222 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                         Write(Url.Action("IsSystemInUse", "Actualizador"));

#line default
#line hidden
            // Same synchronous pattern as the check above, posting productSelected.Product, which
            // showDetails sets before calling it. Again the result starts as true, so a failed
            // request makes showDetails show the server-installation prompt.
            WriteLiteral("\",\r\n                                        contentType: cType,\r\n                                        dataType: \"json\",\r\n                                        data: JSON.stringify(system),\r\n                                        success: function (sucessData) {\r\n                                            ii = sucessData;\r\n                                            return false;\r\n                                        },\r\n                                        error: function () {\r\n\r\n                                        }\r\n                                    });\r\n                                    return ii;\r\n                                }\r\n\r\n                                ///Detect if installation type is server.\r\n                                function validationIsServer(e) {\r\n                                    var ii = true;\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"POST\",\r\n        ");
            WriteLiteral("                                url: \"");
#line 245 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                         Write(Url.Action("IsServerInstallation", "Actualizador"));

#line default
#line hidden
            // diagnoseAfterUpdate is the last step of the install chain, called from
            // completeInstallation's success. It posts the selected grid row to
            // DiagnoseAndRepairAfterUpdate; on success it closes the status window, shows the
            // success text through DisplayError and clicks btnFindUpdates so the grid is read
            // again.
            WriteLiteral("\",\r\n                                        contentType: cType,\r\n                                        dataType: \"json\",\r\n                                        data: JSON.stringify(productSelected.Product),\r\n                                        success: function (sucessData) {\r\n                                            ii = sucessData;\r\n                                            return false;\r\n                                        },\r\n                                        error: function () {\r\n\r\n                                        }\r\n                                    });\r\n                                    return ii;\r\n                                }\r\n\r\n                                async function diagnoseAfterUpdate(e) {\r\n                                    try {\r\n                                        await $.ajax({\r\n                                                async: false,\r\n                                                type: \"POST\",\r\n                                          ");
            WriteLiteral("      url: \"");
#line 268 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                 Write(Url.Action("DiagnoseAndRepairAfterUpdate", "Actualizador"));

#line default
#line hidden
            // DisplayError is used here for the success text as well; it only opens the details
            // window with whatever text it is given, so success and failure messages appear in the
            // same place.
            WriteLiteral("\",\r\n                                                contentType: cType,\r\n                                                dataType: \"json\",\r\n                                                data: JSON.stringify(dataItemSelected),\r\n                                                success: function (RepairResult) {\r\n                                                    // Se instaló la actualización correctamente\r\n                                                    $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                    DisplayError(\"");
#line 274 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                            Write(Resource.updaterSuccess);

#line default
#line hidden
            WriteLiteral("\");\r\n                                                    $(\"#btnFindUpdates\").click();\r\n                                                },\r\n                                                error: function () {\r\n                                                    DisplayError(\"");
#line 277 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                            Write(Resource.updaterUpdateError);

#line default
#line hidden
            // On failure the error text goes to the details window and showProgressIcon(false)
            // removes the busy overlay from that window.
            WriteLiteral("\");\r\n                                                    showProgressIcon(false);\r\n                                                }\r\n                                            });\r\n                                    } catch (e) {\r\n                                         DisplayError(\"");
#line 281 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                Write(Resource.updaterUpdateError);

#line default
#line hidden
            // completeInstallation posts the parameter object that individualUpdates builds after
            // the last installer. The request is synchronous. On success the status window is
            // reopened with the diagnose-and-repair text and diagnoseAfterUpdate starts; on
            // failure the error is shown and the overlay removed, and the chain stops there.
            WriteLiteral("\");\r\n                                        e.preventDefault();\r\n                                    }\r\n                                }\r\n\r\n                                function completeInstallation(CompleteInstallationParam) {\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"POST\",\r\n                                        url: \"");
#line 289 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                         Write(Url.Action("CompleteInstallation", "Actualizador"));

#line default
#line hidden
            WriteLiteral("\",\r\n                                        contentType: cType,\r\n                                        dataType: \"json\",\r\n                                        data: JSON.stringify(CompleteInstallationParam),\r\n                                        success: function () {\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                            updateProgress(\"");
#line 294 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                      Write(Resource.updaterDiagnoseAndRepair);

#line default
#line hidden
            WriteLiteral("\");\r\n                                            //document.getElementById(\"details\").innerHTML = \"");
#line 295 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                        Write(Resource.updaterDiagnoseAndRepair);

#line default
#line hidden
            WriteLiteral("\";\r\n                                            diagnoseAfterUpdate();\r\n                                        },\r\n                                        error: function () {\r\n                                            DisplayError(\"");
#line 298 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                    Write(Resource.updaterUpdateError);

#line default
#line hidden
            // individualUpdates installs one product: it posts the whole wrapper
            // InstallerProductWrappers[j], and the caller sets the wrapper's Index to i just
            // before, so the same wrapper is sent once per product with a different Index. The
            // request is synchronous, so each install finishes before the caller's loop moves on,
            // and the installs run strictly one at a time.
            WriteLiteral("\");\r\n                                            showProgressIcon(false);\r\n                                        }\r\n                                    });\r\n                                }\r\n\r\n                                var individualUpdates = function (UpdateResult, j, i, hasSingleComponentsInstaller) {\r\n                                    try {\r\n                                        $.ajax({\r\n                                            async: false,\r\n                                            type: \"POST\",\r\n                                            url: \"");
#line 306 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                             Write(Url.Action("InstallIndividualUpdate", "Actualizador"));

#line default
#line hidden
            // The success text names product i of wrapper j, so the status window shows each
            // component as it finishes. Closing bar first and reopening it through updateProgress
            // replaces its content and centres it again.
            WriteLiteral("\",\r\n                                            contentType: cType,\r\n                                            dataType: \"json\",\r\n                                            data: JSON.stringify(UpdateResult.InstallerProductWrappers[j]),\r\n                                            success: function (InstallResult) {\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                updateProgress(UpdateResult.InstallerProductWrappers[j].InstallerProducts[i].ProductName + \" ");
#line 311 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                                                                                                                                                                          Write(Resource.msgUpdateComponenteSuccessfully);

#line default
#line hidden
            // Only the last product of the last wrapper goes on to completeInstallation. Example:
            // with SystemsLength 2 and 2 products in wrapper 1, the call with j = 1 and i = 1
            // passes both tests, since 2 == 1 + 1 twice, while every earlier call only reports its
            // own success.
            WriteLiteral("\");\r\n                                                var configureServer = false;\r\n\r\n                                                if (UpdateResult.SystemsLength == j + 1) {\r\n                                                    if (UpdateResult.InstallerProductWrappers[j].InstallerProductsLength == i + 1) {\r\n                                                        // completar la instalación e instalar dependencias\r\n                                                        $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                        updateProgress(\"");
#line 316 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                  Write(Html.Raw(@Resource.updaterCompleteUpdate));

#line default
#line hidden
            WriteLiteral("\");\r\n                                                        //document.getElementById(\"details\").innerHTML = \"");
#line 317 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                Write(Html.Raw(@Resource.updaterCompleteUpdate));

#line default
#line hidden
            // configureServer becomes true when any product of this last wrapper has one of the
            // three names in the list. The test is an exact, case-sensitive match, since indexOf
            // on an array compares whole strings. The parameter object then gathers the flags and
            // the SQL values kept in productSelected.
            WriteLiteral("\";\r\n\r\n                                                        UpdateResult.InstallerProductWrappers[j].InstallerProducts.forEach(function (oneProduct, index) {\r\n                                                            if ([\'BriteVex Servidor de Aplicaciones\', \'BriteVex Administrador de Documentos Digitales\', \'BriteVex Formatos Digitales\'].indexOf(oneProduct.ProductName) != -1) {\r\n                                                                configureServer = true;\r\n                                                            }\r\n                                                        });\r\n                                                        var CompleteInstallationParam = {\r\n                                                            HasSingleComponentsInstaller: hasSingleComponentsInstaller,\r\n                                                            IsSQLUpdate: productSelected.IsSQLUpdate,\r\n                                                            InstanceName: productSelected.InstanceName,\r\n     ");
            // SQLInstance and SQLPassword hold what update read from the SQL dialog when
            // IsSQLUpdate was set, and otherwise keep the empty strings productSelected started
            // with. InstanceName exists only after SQLCheckAndInstall has run; before that it is
            // undefined, and JSON.stringify leaves it out of the request body. IsUpdate is always
            // sent as true.
            WriteLiteral("                                                       System: productSelected.Product,\r\n                                                            ConfigureServer: configureServer,\r\n                                                            Version: productSelected.FullVersion,\r\n                                                            SQLInstance: productSelected.SqlInstance,\r\n                                                            SQLPassword: productSelected.SqlPass,\r\n                                                            IsUpdate: true\r\n                                                        };\r\n                                                        completeInstallation(CompleteInstallationParam);\r\n                                                    }\r\n                                                }\r\n\r\n                                            },\r\n                                            error: function () {\r\n                                                DisplayError(\"");
#line 339 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                        Write(Resource.updaterUpdateError);

#line default
#line hidden
            // If building or sending the request throws, the error is shown and the overlay
            // removed. updates posts updateResultList to the Update action; the reply is read as
            // SystemsLength wrappers, each with InstallerProductsLength products, and the loops
            // use those counts rather than the array lengths.
            WriteLiteral("\");\r\n                                                //e.preventDefault();\r\n                                            }\r\n                                        });\r\n                                    } catch (err) {\r\n                                        DisplayError(err);\r\n                                        showProgressIcon(false);\r\n                                    }\r\n                                }\r\n\r\n                                async function updates(e) {\r\n                                    try {\r\n                                        await $.ajax({\r\n                                            type: \"POST\",\r\n                                            url: \"");
#line 351 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                             Write(Url.Action("Update", "Actualizador"));

#line default
#line hidden
            // The name test lowercases each product name and looks for a fixed lowercase text in
            // it. Once it matches, hasSingleComponentsInstaller stays true for every later call in
            // the loop, so the value passed with the last installer tells completeInstallation
            // whether any product in the whole reply matched.
            WriteLiteral("\",\r\n                                            contentType: cType,\r\n                                            dataType: \"json\",\r\n                                            data: JSON.stringify(updateResultList),\r\n                                            success: function (UpdateResult) {\r\n                                                // Se instaló la actualización correctamente\r\n                                                var hasSingleComponentsInstaller = false;\r\n                                                for (var j = 0; j < UpdateResult.SystemsLength; j++) {\r\n                                                    for (var i = 0; i < UpdateResult.InstallerProductWrappers[j].InstallerProductsLength; i++) {\r\n                                                        UpdateResult.InstallerProductWrappers[j].Index = i;\r\n\r\n                                                        if (UpdateResult.InstallerProductWrappers[j].InstallerProducts[i].ProductName.toLowerCase().indexOf(\"lorlerel i componentes i\"");
            // When the SQL path ran, IsSQLUpdate is copied onto the wrapper itself, so the server
            // receives it with every product of that wrapper that individualUpdates posts.
            WriteLiteral(") > -1) {\r\n                                                            hasSingleComponentsInstaller = true;\r\n                                                        }\r\n\r\n                                                        //Si se actualizó sql, se mandan parametros adicionales.\r\n                                                        if (productSelected.IsSQLUpdate) {\r\n                                                            UpdateResult.InstallerProductWrappers[j].IsSQLUpdate = productSelected.IsSQLUpdate;\r\n                                                            //UpdateResult.InstallerProductWrappers[j].SqlInstance = productSelected.SqlInstance;\r\n                                                            //UpdateResult.InstallerProductWrappers[j].SqlPass = productSelected.SqlPass;\r\n                                                        }\r\n\r\n                                                        //document.getElementById(\"details\").innerHTML = \"");
#line 372 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                    Write(Resource.updaterUpdating);

#line default
#line hidden
            WriteLiteral("\" + \" \" + UpdateResult.InstallerProductWrappers[j].InstallerProducts[i].ProductName + \" \" + \"...\";\r\n                                                        $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                        updateProgress(\"");
#line 374 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                  Write(Resource.updaterUpdating);

#line default
#line hidden
            // The order of installs follows the loops: with two wrappers of 3 and 2 products the
            // calls run as (0,0), (0,1), (0,2), (1,0), (1,1), each announced in the status window
            // before it starts.
            WriteLiteral("\" + \" \" + UpdateResult.InstallerProductWrappers[j].InstallerProducts[i].ProductName + \" ...\");\r\n                                                        individualUpdates(UpdateResult, j, i, hasSingleComponentsInstaller);\r\n                                                    }\r\n                                                }\r\n                                            },\r\n                                            error: function (e) {\r\n                                                DisplayError(\"");
#line 378 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                        Write(Resource.updaterUpdateError);

#line default
#line hidden
            WriteLiteral("\");\r\n                                                e.preventDefault();\r\n                                            }\r\n                                        });\r\n                                    } catch (err) {\r\n                                        DisplayError(err);\r\n                                        showProgressIcon(false);\r\n                                    }\r\n                                }\r\n\r\n                                async function diagnose(e) {\r\n                                    try {\r\n                                         await $.ajax({\r\n                                            type: \"POST\",\r\n                                            url: \"");
#line 390 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                             Write(Url.Action("Diagnose", "Actualizador"));

#line default
#line hidden
            // diagnose posts the selected grid row to Diagnose and reads the answer as text. Any
            // answer containing Ok lets the chain continue to updates; any other text is shown as
            // HTML in a warning dialog, the overlay is removed, the details window is closed and
            // the chain ends.
            WriteLiteral("\",\r\n                                            contentType: cType,\r\n                                            dataType: \"json\",\r\n                                            data: JSON.stringify(dataItemSelected),\r\n                                            success: function (diagnoseResult) {\r\n                                                if (!diagnoseResult.includes(\"Ok\")) {\r\n                                                    dialog.kendoDialog({\r\n                                                        title: \"Advertencia\",\r\n                                                        closable: false,\r\n                                                        modal: true,\r\n                                                        content: diagnoseResult,\r\n                                                        actions: [\r\n                                                            { text: \"");
#line 402 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                               Write(Resource.btnOk);

#line default
#line hidden
            // The return ends the chain; a new click on the row's install button starts again from
            // showDetails with all of its checks.
            WriteLiteral("\" },\r\n                                                        ]\r\n                                                    });\r\n\r\n                                                    dialog.data(\"kendoDialog\").open();\r\n                                                    dialog.focus();\r\n                                                    showProgressIcon(false);\r\n                                                    wnd.center().close();\r\n                                                    return;\r\n                                                } else {\r\n                                                    // Diagnosticó correctamente la versión\r\n                                                    $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                    updateProgress(\"");
#line 413 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                              Write(Resource.updaterInstallingUpdates);

#line default
#line hidden
            WriteLiteral("\");\r\n                                                    //document.getElementById(\"details\").innerHTML = \"");
#line 414 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                Write(Resource.updaterInstallingUpdates);

#line default
#line hidden
            WriteLiteral("\";\r\n                                                    updates();\r\n                                                }\r\n                                            },\r\n                                            error: function () {\r\n                                                DisplayError(\"");
#line 418 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                        Write(Resource.updaterDiagnoseComputerError);

#line default
#line hidden
            // update is the entry point of the download chain, reached from validSQLVersion when
            // the SQL check passes, or from SQLServerInstall once SQL Server is installed. When
            // IsSQLUpdate is set it copies the SQL dialog's instance and password into
            // productSelected; this works because the dialog built those inputs earlier and they
            // remain in the page after it closes.
            WriteLiteral("\");\r\n                                                e.preventDefault();\r\n                                            }\r\n                                        });\r\n                                    } catch (err) {\r\n                                        DisplayError(err);\r\n                                        showProgressIcon(false);\r\n                                    }\r\n                                }\r\n\r\n                                //Update product\r\n                                async function update(e) {\r\n                                    try {\r\n                                        if (productSelected.IsSQLUpdate) {\r\n                                            productSelected.SqlInstance = $(\"#InstanceSQL\").val();\r\n                                            productSelected.SqlPass = $(\"#PasswordSA\").val();\r\n                                        }\r\n\r\n                                        //wnd.center().open();\r\n                                        updateProgress(\"");
#line 436 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                  Write(Resource.updaterDownloadingUpdates);

#line default
#line hidden
            // The progressbar div is placed in the status window here, and showProgressIcon(true)
            // below finds it and starts polling the download percentage. Later status texts
            // replace the window content, which removes the div and ends its use.
            WriteLiteral("\" + \"<br><br>\" + progressbar);\r\n                                        //document.getElementById(\"details\").innerHTML = \"");
#line 437 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                    Write(Resource.updaterDownloadingUpdates);

#line default
#line hidden
            // Hiding the title-bar buttons of every Kendo window on the page keeps the user from
            // closing the windows while the download runs; DisplayError and the early exits in
            // showDetails show them again.
            WriteLiteral("\" + span;\r\n\r\n                                        $(\"div.k-window-actions\").hide();\r\n\r\n                                        showProgressIcon(true);\r\n\r\n                                        //send to backEnd\r\n                                        await $.ajax({\r\n                                            type: \"POST\",\r\n                                            url: \"");
#line 445 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                             Write(Url.Action("DownloadUpdate", "Actualizador"));

#line default
#line hidden
            // The same updateResultList that Update receives later is sent here, so both requests
            // cover the same rows. On success the overlay is removed, the status text changes to
            // the diagnose message and diagnose starts.
            WriteLiteral("\",\r\n                                            contentType: cType,\r\n                                            dataType: \"json\",\r\n                                            data: JSON.stringify(updateResultList), //JSON.stringify(dataItem),\r\n                                            success: function (sucessData) {\r\n                                                showProgressIcon(false);\r\n                                                // Descargó las actualizaciones correctamente\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                updateProgress(\"");
#line 452 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                          Write(Resource.updaterDiagnoseComputer);

#line default
#line hidden
            WriteLiteral("\");\r\n                                                //document.getElementById(\"details\").innerHTML = \"");
#line 453 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                            Write(Resource.updaterDiagnoseComputer);

#line default
#line hidden
            WriteLiteral("\";\r\n                                                diagnose();\r\n                                            },\r\n                                            error: (err) => {\r\n                                                DisplayError(\"");
#line 456 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                        Write(Resource.updaterDownloadingUpdatesError);

#line default
#line hidden
            // A failed request makes the await throw the request object rather than a string, so
            // this catch leaves that case to the error callback above and only shows errors that
            // are plain strings.
            WriteLiteral("\");\r\n                                                showProgressIcon(false);\r\n                                                try {\r\n                                                    e.preventDefault();\r\n                                                }\r\n                                                catch (ex) {\r\n                                                    //DisplayError(err);\r\n                                                };\r\n                                            }\r\n                                        });\r\n                                    }\r\n                                    catch (err) {\r\n                                        if (typeof (err) == \'string\') {\r\n                                            DisplayError(err);\r\n                                            showProgressIcon(false);\r\n                                        }\r\n                                    }\r\n                                }\r\n\r\n                                //Display error occurred.\r\n           ");
            // DisplayError closes the status window, opens the details window centred, puts the
            // message into it as HTML and shows the window buttons again, so the user can close
            // it. showDetails starts by hiding those buttons and building a fresh updateResultList
            // for this click.
            WriteLiteral("                     var DisplayError = function (msg) {\r\n                                    $(\"#bar\").data(\"kendoWindow\").close();\r\n                                    wnd.center().open();\r\n                                    document.getElementById(\"details\").innerHTML = msg;\r\n                                    $(\"div.k-window-actions\").show();\r\n                                };\r\n\r\n                                // buscar y mostrar descargas disponibles\r\n                                function showDetails(e) {\r\n                                    try {\r\n\r\n                                        $(\"div.k-window-actions\").hide();\r\n                                        e.preventDefault();\r\n\r\n                                        //Crea la lista de productos a instalar.\r\n                                        updateResultList = {\r\n                                            updateResult: []\r\n                                        };\r\n\r\n                                        var grid = $(\"#grid\").dat");
            // this.dataItem maps the clicked button's table row to its data row. For a row whose
            // name contains contabilidad or bancos, every rendered row whose name contains either
            // word and whose VersionActualizable is not empty is added in display order. Only rows
            // of the current page are scanned, since tbody holds just those, and the clicked row
            // is itself skipped when it has no new version.
            WriteLiteral("a(\"kendoGrid\");\r\n                                        var gridRows = grid.tbody.find(\"tr\");\r\n                                        var counter = 0;\r\n                                        dataItemSelected = this.dataItem($(e.currentTarget).closest(\"tr\"));\r\n                                        if (dataItemSelected.Producto.toLowerCase().includes(\"contabilidad\") || dataItemSelected.Producto.toLowerCase().includes(\"bancos\")) {\r\n                                            gridRows.each(function (e) {\r\n                                                dataItem = grid.dataItem($(this));\r\n                                                if (dataItem.Producto.toLowerCase().includes(\"contabilidad\") || dataItem.Producto.toLowerCase().includes(\"bancos\")) {\r\n                                                    if (dataItem.VersionActualizable != \'\') {\r\n                                                        updateResultList.updateResult[counter++] = dataItem;\r\n                                                    }\r\n ");
            // Any other product is installed alone. Product and FullVersion are copied into
            // productSelected before the checks below, so the server checks and the later steps
            // all see the clicked row.
            WriteLiteral("                                               }\r\n                                            });\r\n                                        }\r\n                                        else {\r\n                                            updateResultList.updateResult[0] = dataItemSelected;\r\n                                        }\r\n\r\n                                        //wnd.content(detailsTemplate(dataItem));\r\n                                        //wnd.center().open();\r\n\r\n                                        productSelected.Product = dataItemSelected.Producto;\r\n                                        productSelected.FullVersion = dataItemSelected.VersionActualizable;\r\n                                        \r\n                                        // TODO:\r\n                                        // validar esto de otra forma!\r\n                                        if (dataItemSelected.Producto.substr(0, 5) == \"");
#line 534 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                  // These checks detect rows where the server put a
                                                                                  // message in place of a value: a field whose first
                                                                                  // five characters equal the first five characters of
                                                                                  // a resource message counts as that message. Each of
                                                                                  // these resource texts needs at least five
                                                                                  // characters, or Substring throws while the page is
                                                                                  // rendered.
                                                                                  Write(Resource.updaterNoInstalledProducts.Substring(0, 5));

#line default
#line hidden
            WriteLiteral("\") {\r\n                                            document.getElementById(\"details\").innerHTML = \"");
#line 535 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                        Write(Resource.updaterNoInstalledProducts);

#line default
#line hidden
            WriteLiteral("\";\r\n                                            $(\"div.k-window-actions\").show();\r\n                                            return;\r\n                                        }\r\n\r\n                                        if (dataItemSelected.VersionLocal.substr(0, 5) == \"");
#line 539 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                      // The check order is fixed: no installed products on
                                                                                      // Producto, then a version-read error on
                                                                                      // VersionLocal, no update on VersionActualizable,
                                                                                      // and finally latest version on VersionLocal. The
                                                                                      // first match writes its full message into the
                                                                                      // details element, shows the window buttons and ends
                                                                                      // the click.
                                                                                      Write(Resource.updaterGetProductVersionError.Substring(0, 5));

#line default
#line hidden
            WriteLiteral("\") {\r\n                                            document.getElementById(\"details\").innerHTML = \"");
#line 540 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                        Write(Resource.updaterGetProductVersionError);

#line default
#line hidden
            WriteLiteral("\";\r\n                                            $(\"div.k-window-actions\").show();\r\n                                            return;\r\n                                        }\r\n                                        \r\n                                        if (dataItemSelected.VersionActualizable.substr(0, 5) == \"");
#line 544 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                             Write(Resource.updaterHasNoUpdateableVersion.Substring(0, 5));

#line default
#line hidden
            WriteLiteral("\") {\r\n                                            document.getElementById(\"details\").innerHTML = \"");
#line 545 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                        Write(Resource.updaterHasNoUpdateableVersion);

#line default
#line hidden
            WriteLiteral("\";\r\n                                            $(\"div.k-window-actions\").show();\r\n                                            return;\r\n                                        }\r\n\r\n                                        if (dataItemSelected.VersionLocal.substr(0, 5) == \"");
#line 549 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                      // VersionLocal is compared twice, against two
                                                                                      // different messages, so two messages that share
                                                                                      // their first five characters would always be caught
                                                                                      // by the earlier test.
                                                                                      Write(Resource.updaterHasLatestVersion.Substring(0, 5));

#line default
#line hidden
            WriteLiteral("\") {\r\n                                            document.getElementById(\"details\").innerHTML = \"");
#line 550 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                        Write(Resource.updaterHasLatestVersion);

#line default
#line hidden
            // The remaining checks run in a fixed order, each synchronous and each ending the
            // click with a warning when it fails: internet connection, product in use, then server
            // installation, and only then the licence check.
            WriteLiteral("\";\r\n                                            $(\"div.k-window-actions\").show();\r\n                                            return;\r\n                                        }\r\n\r\n                                        // validate Bancos version when updating contabilidad system\r\n                                        //if (dataItem.Producto.toLowerCase() == \"contabilidad\") {\r\n                                        //    var ss = validBancos();\r\n                                        //    if(ss != \"\") {\r\n                                        //        getMessage(ss);\r\n                                        //        showProgressIcon(false);\r\n                                        //        wnd.center().close();\r\n                                        //        return;\r\n                                        //    }\r\n                                        //}\r\n\r\n                                        if (!validInternetConnection()) {\r\n                                            dialog.kendoDialog");
            WriteLiteral("({\r\n                                                title: \"Advertencia\",\r\n                                                closable: false,\r\n                                                modal: true,\r\n                                                content: \"");
#line 571 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                     Write(Resource.msgInternetConnectionFail);

#line default
#line hidden
            WriteLiteral("\",\r\n                                                actions: [\r\n                                                    { text: \"");
#line 573 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                       Write(Resource.btnOk);

#line default
#line hidden
            // Each warning dialog removes the overlay and closes the details window before
            // returning, so a stopped check leaves only the dialog on screen.
            WriteLiteral("\" },\r\n                                                ]\r\n                                            });\r\n\r\n                                            dialog.data(\"kendoDialog\").open();\r\n                                            dialog.focus();\r\n                                            showProgressIcon(false);\r\n                                            wnd.center().close();\r\n                                            return;\r\n                                        }\r\n\r\n                                        // Validate if system is currently in use\r\n                                        if (validationIsSystemInUse(dataItemSelected.Producto)) {\r\n                                            dialog.kendoDialog({\r\n                                                title: \"Advertencia\",\r\n                                                closable: false,\r\n                                                modal: true,\r\n                                                content: \"");
#line 590 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                     Write(Resource.msgProducstOpen);

#line default
#line hidden
            WriteLiteral("\",\r\n                                                actions: [\r\n                                                    { text: \"");
#line 592 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                       Write(Resource.btnOk);

#line default
#line hidden
            // For a server installation a prompt names the product and offers Continue and Cancel.
            // Continue closes the windows and runs validLicense, which starts the licence and SQL
            // checks; Cancel only closes the windows. Without a server installation validLicense
            // runs at once.
            WriteLiteral("\" },\r\n                                                ]\r\n                                            });\r\n\r\n                                            dialog.data(\"kendoDialog\").open();\r\n                                            dialog.focus();\r\n                                            showProgressIcon(false);\r\n                                            wnd.center().close();\r\n                                            return;\r\n                                        }\r\n\r\n                                        //validate installation type server\r\n                                        if (validationIsServer()) {\r\n                                            var flag = false;\r\n                                            dialog.kendoDialog({\r\n                                                title: \"Advertencia\",\r\n                                                closable: false,\r\n                                                modal: true,\r\n                                                content: \"");
#line 609 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                     Write(Resource.msgIsServerInstallation);

#line default
#line hidden
            WriteLiteral("\" + \" \" + dataItemSelected.Producto,\r\n                                                actions: [\r\n                                                    {\r\n                                                        text: \"");
#line 611 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                           Write(Resource.btnContinue);

#line default
#line hidden
            WriteLiteral("\", primary: false, action: function () {\r\n                                                            wnd.center().close();\r\n                                                            dialog.data(\"kendoDialog\").close();\r\n                                                            if (!validLicense()) {\r\n                                                                flag = true;\r\n                                                                return false;\r\n                                                            }\r\n                                                        }\r\n                                                    },\r\n                                                    {\r\n                                                        text: \"");
#line 619 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                           Write(Resource.btnCancel);

#line default
#line hidden
            WriteLiteral("\", action: function () {\r\n                                                            wnd.center().close();\r\n                                                            dialog.data(\"kendoDialog\").close();\r\n                                                            flag = true;\r\n                                                            return false;\r\n                                                        }\r\n                                                    }\r\n                                                ]\r\n                                            });\r\n                                            if (flag) {\r\n                                                return false;\r\n                                            }\r\n\r\n                                            dialog.data(\"kendoDialog\").open();\r\n                                            dialog.focus();\r\n                                        }\r\n                                        else {\r\n                                            validLicen");
            // Errors thrown by the checks are written into the details element as text. The search
            // handler combines four contains conditions with or logic, so a row stays when any of
            // the four columns contains the typed text; because filtering is on the server, the
            // filter is sent with the next read and the server applies it. Searching 3.2, for
            // example, keeps rows whose local or new version contains 3.2 even when the product
            // name does not.
            WriteLiteral(@"se();
                                        }
                                    }
                                    catch (err) {

                                        document.getElementById(""details"").innerHTML = err;
                                        $(""div.k-window-actions"").show();

                                    }
                                }

                                //Searching the Grid by the value of the textbox
                                $(""#btnSearch"").click(function () {
                                    var searchValue = $('#searchBox').val();

                                    //Setting the filter of the Grid
                                    $(""#grid"").data(""kendoGrid"").dataSource.filter({
                                        logic: ""or"",
                                        filters: [
                                            {
                                                field: ""Producto"",
                            ");
            WriteLiteral("                    operator: \"contains\",\r\n                                                value: searchValue\r\n                                            },\r\n                                            {\r\n                                                field: \"VersionLocal\",\r\n                                                operator: \"contains\",\r\n                                                value: searchValue\r\n                                            },\r\n                                            {\r\n                                                field: \"VersionActualizable\",\r\n                                                operator: \"contains\",\r\n                                                value: searchValue\r\n                                            },\r\n                                            {\r\n                                                field: \"TipoInstalacion\",\r\n                                                operator: \"contains\",\r\n                                                value");
            // showProgressIcon turns the #progressbar div, when present, into a five-chunk bar
            // running from 0 to 100. The updateProgress declared inside it is a local arrow
            // function that hides the page's updateProgress(msg) within this function only, so
            // calls from elsewhere still reach the status window function. The polling starts
            // whenever the div exists, whatever the value of show.
            WriteLiteral(": searchValue\r\n                                            }\r\n                                        ]\r\n                                    });\r\n                                });\r\n\r\n                                // Progress indicator\r\n                                function showProgressIcon(show) {\r\n                                    var win = $(\"#details\").data(\"kendoWindow\");\r\n\r\n                                    if ($(\"#progressbar\").length > 0) {\r\n                                        var pb = $(\"#progressbar\").kendoProgressBar({\r\n                                            type: \"chunk\",\r\n                                            chunkCount: 5,\r\n                                            min: 0,\r\n                                            max: 100,\r\n                                            value: 2\r\n                                        }).data(\"kendoProgressBar\");\r\n\r\n                                        var updateProgress = (progress) => {\r\n                                         ");
            // Trace: updateProgress(0) schedules a request 700 ms later and sets the bar to 0
            // right away, so the first request sends valorOriginal 0. A numeric answer such as 45
            // sets the bar to 45 and schedules the next poll with 45; an answer of 100 sets the
            // bar to 100 and no further poll is scheduled.
            WriteLiteral("   if (progress < 100 && progress >= 0) {\r\n                                                setTimeout(function () {\r\n                                                    $.ajax({\r\n                                                        type: \"GET\",\r\n                                                        url: \"../api/BaselineLocal/GetDownloadPercentage/\",\r\n                                                        data: { \'valorOriginal\': pb.value() },\r\n                                                        contentType: \"application/json\",\r\n                                                        success: (data) => {\r\n                                                            if (typeof (data) == \'number\') {\r\n                                                                updateProgress(data);\r\n                                                            }\r\n                                                            else {\r\n                                                                debugger;\r\n               ");
            // A negative value sets the bar to that value and removes it from the page 700 ms
            // later. An answer that is not a number, or a failed request, stops the polling and
            // leaves the bar at its last value.
            WriteLiteral("                                             }\r\n                                                        },\r\n                                                        error: () => {\r\n                                                            debugger;\r\n                                                        }\r\n                                                    });\r\n                                                }, 700);\r\n                                            }\r\n                                            else if (progress < 0) {\r\n                                                debugger;\r\n                                                setTimeout(function () { $(\"#progressbar\").remove(); }, 700);\r\n                                            }\r\n                                            pb.value(progress);\r\n                                        };\r\n\r\n                                        updateProgress(0);\r\n                                    }\r\n\r\n                                    kendo.ui.progress");
            WriteLiteral("(win.element, show);\r\n                                }\r\n\r\n                                //Display message about the license.\r\n                                var validLicense = function () {\r\n\r\n                                    //validate version to install.\r\n                                    var actVersion = Math.trunc(dataItemSelected.VersionActualizable.replace(/[.]/g, \"\") / 100);\r\n                                    var localVersion = Math.trunc(dataItemSelected.VersionLocal.replace(/[.]/g, \"\") / 100);\r\n                                    productSelected.Version = dataItemSelected.VersionActualizable;\r\n                                    var flag = false;\r\n\r\n\r\n                                    if (actVersion > localVersion) {\r\n                                        dialog1.kendoDialog({\r\n                                            title: \"Advertencia\",\r\n                                            closable: false,\r\n                                            modal: true,\r\n                        ");
            WriteLiteral("                    content: \"");
#line 805 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                 Write(Resource.updaterLicenceWarning);

#line default
#line hidden
            WriteLiteral("\",\r\n                                            actions: [\r\n                                                {\r\n                                                    text: \"");
#line 807 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                       Write(Resource.btnOk);

#line default
#line hidden
            // Ok closes the windows and goes on to validSQLVersion, the same step the no-warning
            // branch takes at once, so both paths meet there; Cancel only closes the dialog and
            // the install stops.
            WriteLiteral("\", primary: false, action: function () {\r\n                                                        wnd.center().close();\r\n                                                        dialog1.data(\"kendoDialog\").close();\r\n                                                        validSQLVersion();\r\n                                                    }\r\n                                                },\r\n                                                {\r\n                                                    text: \"");
#line 813 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                       Write(Resource.btnCancel);

#line default
#line hidden
            WriteLiteral("\", action: function () {\r\n                                                        dialog1.data(\"kendoDialog\").close();\r\n                                                        flag = true;\r\n                                                        return;\r\n                                                    }\r\n                                                }\r\n                                            ]\r\n                                        });\r\n\r\n\r\n                                        wnd.center().close();\r\n                                        dialog1.data(\"kendoDialog\").open();\r\n                                        dialog1.focus();\r\n                                    }\r\n                                    else {\r\n                                        validSQLVersion();\r\n                                    }\r\n                                }\r\n\r\n                                //validate sql version on update product.\r\n                                var validSQLVersion = function () {\r\n      ");
            // validSQLVersion asks the server whether the installed SQL Server fits the new
            // version. When it does, update starts the download; when it does not, the overlay is
            // removed, the details window is closed and a prompt offers to install SQL Server.
            WriteLiteral("                              if (!validSQLVersionOnUpdateProduct()) {\r\n                                        showProgressIcon(false);\r\n                                        wnd.center().close();\r\n                                        var flag = false;\r\n\r\n                                        dialog2.kendoDialog({\r\n                                            title: \"Advertencia\",\r\n                                            closable: false,\r\n                                            modal: true,\r\n                                            content: \"");
#line 835 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                 Write(Resource.SQLVersionOnProductUpdate0);

#line default
#line hidden
            // The message joins the first resource text, the new version, msgof and the product
            // name, so for en-US it reads, for example, the text, then 5.1.0 of X, then a bold
            // second text on a new paragraph.
            WriteLiteral("\" + \" \" + dataItemSelected.VersionActualizable + msgof + dataItemSelected.Producto + \".<br/><br/> <b>");
#line 835 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                                                                                                                                                                                                                                                 Write(Resource.SQLVersionOnProductUpdate1);

#line default
#line hidden
            WriteLiteral("\",\r\n                                            actions: [\r\n                                                {\r\n                                                    text: \"");
#line 837 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                       Write(Resource.btnContinue);

#line default
#line hidden
            // Continue closes this prompt and opens the SQL Server data dialog; Cancel closes it
            // and the install stops.
            WriteLiteral("\", primary: false, action: function () {\r\n                                                        dialog2.data(\"kendoDialog\").close();\r\n                                                        openSQLDialog();\r\n                                                    }\r\n                                                },\r\n                                                {\r\n                                                    text: \"");
#line 841 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                       Write(Resource.btnCancel);

#line default
#line hidden
            WriteLiteral("\", action: function () {\r\n                                                        dialog2.data(\"kendoDialog\").close();\r\n                                                        flag = true;\r\n                                                        return;\r\n                                                    }\r\n                                                }\r\n                                            ]\r\n                                        });\r\n\r\n                                        if (flag) {\r\n                                            return false;\r\n                                        }\r\n\r\n                                        wnd.center().close();\r\n                                        dialog2.data(\"kendoDialog\").open();\r\n                                        dialog2.focus();\r\n                                    }\r\n                                    else {\r\n                                        update();\r\n                                    }\r\n                                }\r\n\r\n    ");
            // openSQLDialog moves focus to the instance field once the dialog is open.
            // validInternetConnection asks the server synchronously and returns its answer; it
            // starts as false, so a failed request is reported as no internet connection.
            WriteLiteral("                            var openSQLDialog = function () {\r\n                                    dialog.data(\"kendoDialog\").close();\r\n                                    ShowSQLDialog();\r\n                                    document.getElementById(\"InstanceSQL\").focus();\r\n                                }\r\n\r\n                                //Validating internet connection.\r\n                                var validInternetConnection = function () {\r\n                                    var t = false;\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"GET\",\r\n                                        url: \"../api/BaseLineLocal/ValidInternetConnection\",\r\n                                        dataType: \"json\",\r\n                                        success: function (InternetResult) {\r\n                                            t = InternetResult;\r\n                                            return false;\r\n      ");
            // The SQL check packs its inputs into the path as NoProducto, then the new version,
            // then the product name, with no encoding. Its result starts as false, so a failed
            // request leads to the SQL Server prompt.
            WriteLiteral("                                  },\r\n                                        error: function () {\r\n                                        }\r\n                                    });\r\n                                    return t;\r\n                                }\r\n\r\n                                //Validate sql version\r\n                                var validSQLVersionOnUpdateProduct = function () {\r\n                                    var t = false;\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"GET\",\r\n                                        url: \"../api/BaseLineLocal/ValidSQLVersionOnUpdateProduct/\" + \"NoProducto\" + \"/\" + dataItemSelected.VersionActualizable + \"/\" + dataItemSelected.Producto,\r\n                                        contentType: \"application/json\",\r\n                                        dataType: \"json\",\r\n                                        success: function (data) {\r\n            ");
            WriteLiteral("                                t = data;\r\n                                            return false;\r\n                                        },\r\n                                        error: function () {\r\n\r\n                                        },\r\n                                    });\r\n                                    return t;\r\n                                }\r\n\r\n                                //Validate bancos\r\n                                var validBancos = function () {\r\n                                    var ss = \"\";\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"GET\",\r\n                                        url: \"../api/BaseLineLocal/IsInstalledBancosOlderVersion/\" + dataItemSelected.VersionActualizable,\r\n                                        contentType: \"application/json\",\r\n                                        dataType: \"json\",\r\n                                        success: fu");
            WriteLiteral("nction (data) {\r\n                                            ss = data;\r\n                                            return false;\r\n                                        },\r\n                                        error: function () {\r\n\r\n                                        },\r\n                                    });\r\n                                    return ss;\r\n                                }\r\n                                //Clearing the filter\r\n                                //$(\"#btnReset\").click(function () {\r\n                                //    $(\"#grid\").data(\"kendoGrid\").dataSource.filter({});\r\n                                //});\r\n\r\n                                //SQL SERVER *----------------------------------\r\n                                //Dialog SQL Info.\r\n                                var ShowSQLDialog = function () {\r\n                                    dialog.kendoDialog({\r\n                                        //width: \"400px\",\r\n                                        t");
            // ShowSQLDialog builds the SQL Server data form on the dialog host, reusing the
            // element the warnings use.
            WriteLiteral("itle: \"");
#line 961 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                        Write(Html.Raw(@Resource.msgSQLData));

#line default
#line hidden
            WriteLiteral("\",\r\n                                        closable: false,\r\n                                        modal: true,\r\n                                        content: \"<div class=\'col-md-12\'>\"+\r\n                                            \"<div class=\'form-group\'>\" +\r\n                                            \"  <label>\" + \"");
#line 965 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                   Write(Resource.msgInstanceName);

#line default
#line hidden
            // text-transform only changes how the text looks, while the value keeps the case it
            // was typed in, which is why the instance name is upper-cased before it is sent.
            // maxlength limits the name to 16 characters.
            WriteLiteral("\" + \"</label> <br/> <input type=\'text\' id=\'InstanceSQL\' style=\'text-transform:uppercase;width:95%\' maxlength=\'16\' required>\" +\r\n                                            \"</div>\" +\r\n                                            \"<div class=\'form-group\'>\" +\r\n                                            \"  <label>\" + \"");
#line 968 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                   Write(Resource.msgPasswordSA);

#line default
#line hidden
            // Both password fields allow up to 128 characters, and SQLCheckAndInstall compares
            // them before anything is sent.
            WriteLiteral("\" + \"</label><br/><input id=\'PasswordSA\' type=\'password\' style=\'width: 95%\' maxlength=\'128\' required>\" +\r\n                                            \"</div>\" +\r\n                                            \"<div class=\'form-group\'>\" +\r\n                                            \"  <label>\" + \"");
#line 970 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                   Write(Resource.msgPasswordRepeat);

#line default
#line hidden
            WriteLiteral("\" + \"</label><br/><input id=\'RePasswordSA\' type=\'password\' style=\'width: 95%\' maxlength=\'128\' required>\" +\r\n                                            \"</div>\" +\r\n                                            \"<div class=\'form-group\'>\" +\r\n                                            \"  <label>\" + \"");
#line 972 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                   Write(Resource.msgLanguage);

#line default
#line hidden
            WriteLiteral("\" + \"</label><br/><select id=\'SQLlang\' style=\'width:95%; height:20px\'> </select>\" +\r\n                                            \"</div>\" +\r\n                                            \"<div class=\'form-group\'>\" +\r\n");
            WriteLiteral("                                            \"  <label>\" + \"");
#line 974 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                   Write(Resource.msgSQLVersion);

#line default
#line hidden
            // Ok runs SQLCheckAndInstall and Cancel runs OnCancel. The dropdowns are filled only
            // after the dialog is open, because getLanguages and getSQLVersions look up the select
            // elements the dialog content just created; the same holds for the default instance
            // name set on the last line.
            WriteLiteral("\" + \"</label><br/><select id=\'SQLver\' style=\'width:95%; height:20px\'> </select>\" +\r\n                                            \"</div>\" +\r\n                                            \"</div>\",\r\n                                        actions: [\r\n                                            { text: ok, primary: false, action: SQLCheckAndInstall },\r\n                                            { text: cancel, action: OnCancel }\r\n                                        ]\r\n                                    });\r\n                                    dialog.parent().find(\'.k-window-titlebar,.k-window-actions\').css(\'backgroundColor\', \'#88a0ea\');\r\n                                    dialog.data(\"kendoDialog\").open();\r\n                                    dialog.focus();\r\n                                    getLanguages();\r\n                                    getSQLVersions();\r\n                                    $(\"#InstanceSQL\").val(\"velrilor\"); //set as default \"velrilor\" as instance name.\r\n                              ");
            // SQLCheckAndInstall records the instance name, then checks in order: instance
            // present, password present, both passwords equal, instance free on the server,
            // password accepted, language chosen, version chosen, and Spanish language support.
            // The first failure shows a message and returns false, which leaves the dialog open
            // for a correction.
            WriteLiteral(@"  }

                                var SQLCheckAndInstall = function () {

                                    productSelected.InstanceName = $(""#InstanceSQL"").val();
                                    //Check instance is not empty.
                                    if ($(""#InstanceSQL"").val() == '' || $(""#InstanceSQL"").val() == undefined || $(""#InstanceSQL"").val() == null) {
                                        $(""#bar"").data(""kendoWindow"").close();
                                        getMessage('");
#line 1006 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgTheNameOfTheNewSQLInstanceMissing);

#line default
#line hidden
            // Each test treats an empty string, undefined or null as missing; val returns
            // undefined only when the element is absent.
            WriteLiteral(@"');
                                        return false;
                                    }

                                    //Check password is not empty.
                                    if ($(""#PasswordSA"").val() == """" || $(""#PasswordSA"").val() == undefined || $(""#PasswordSA"").val() == null) {
                                        getMessage('");
#line 1011 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgThePasswordIsMissing);

#line default
#line hidden
            WriteLiteral(@"');
                                        return false;
                                    }

                                    //Check both passsword is equal.
                                    if ($(""#PasswordSA"").val() != $(""#RePasswordSA"").val()) {
                                        getMessage('");
#line 1016 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgPasswordDoNotMatch);

#line default
#line hidden
            // The two checks have opposite meanings: checkValidInstance returns true when the
            // instance cannot be used, while checkValidPassword returns false when the password is
            // rejected. undefined stops both as well.
            WriteLiteral(@"');
                                        $(""#bar"").data(""kendoWindow"").close();
                                        return false;
                                    }

                                    //Check valid SQL Instance.
                                    var i = checkValidInstance();
                                    if (i == true || i == undefined) {
                                        return false;
                                    }

                                    //Check valid Password.
                                    var j = checkValidPassword();
                                    if (j == false || j == undefined) {
                                        return false;
                                    }

                                    //Check selected Language
                                    if ($(""#SQLlang :selected"").val() == 0) {
                                        getMessage('");
#line 1039 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgLanguageNotSelected);

#line default
#line hidden
            // The placeholder option has value 0, and the loose comparison matches its string
            // value: "0" == 0 is true, while ESN == 0 is false because ESN becomes NaN.
            WriteLiteral(@"');
                                        return false;
                                    }

                                    //Check selected SQL Version
                                    if ($(""#SQLver :selected"").val() == 0) {
                                        getMessage('");
#line 1044 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgSQLVersionNotSelected);

#line default
#line hidden
            // Only ESN triggers the Spanish language check. Results 2 and undefined stop the
            // install, and 1 opens a dialog that offers a language change; any other value,
            // including 0, goes on to the installer lookup.
            WriteLiteral(@"');
                                        return false;
                                    }

                                    //valid language
                                    var dato = $(""#SQLlang :selected"").val();
                                    if (dato == 'ESN') {
                                        // 0 The language is installed and set.
                                        // 1 The language is installed/ required close session to set.
                                        // 2 The language is not installed.
                                        var j = CanInstallSqlInSpanish();
                                        if (j == 2 || j == undefined) {
                                            return false;
                                        }
                                        else if (j == 1){
                                            //Call dialog.
                                            dialog3.kendoDialog({
                                  ");
            WriteLiteral("          width: \"700px\",\r\n                                            title: \"");
#line 1071 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                 Write(Resource.msgTitleChangeLanguageAndCloseSession);

#line default
#line hidden
            WriteLiteral("\",\r\n                                            closable: false,\r\n                                            modal: true,\r\n                                            content: \"<div class=\'col-md-11\'>\"+\r\n                                                \"<div class=\'form-group\'>\" +\r\n                                                \"<label>\" + \"");
#line 1074 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                  Write(Resource.msgConfirmChangeLanguageAndCloseSession);

#line default
#line hidden
            // Once every check passes, the password and the upper-cased instance name are kept in
            // page variables and the dialog closes before the installer lookup starts.
            WriteLiteral("\" + \"</label>\" +\r\n                                                \"</div>\" +\r\n                                                \"</div>\",\r\n                                            actions: [\r\n                                                { text: ok, primary: false, action: ChangeDisplayLanguage },\r\n                                                { text: cancel, action: OnCancel }\r\n                                            ]\r\n                                            });\r\n                                            dialog3.data(\"kendoDialog\").open();\r\n                                            return false;\r\n                                        }\r\n                                    }\r\n\r\n                                    _password = $(\"#PasswordSA\").val();\r\n                                    _instanceSQL = $(\"#InstanceSQL\").val().toUpperCase();\r\n\r\n                                    dialog.data(\"kendoDialog\").close();\r\n                                    $.ajax({\r\n                                ");
            // The language value, version text and product name are joined into the path as they
            // stand. The reply is the installer name, which is passed on to the install step.
            WriteLiteral("        type: \"GET\",\r\n                                        url: \"../api/BaseLineLocal/SQLInstallerName/\" + $(\"#SQLlang :selected\").val() + \"/\" + $(\"#SQLver :selected\").text() + \"/\" + productSelected.Product,\r\n                                        contentType: cType,\r\n                                        dataType: \"json\",\r\n                                        success: function (installerName) {\r\n                                            //Load app list to install.\r\n                                            updateProgress(\"");
#line 1096 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                      Write(Resource.msgSearchingSQLInstallerOnHD);

#line default
#line hidden
            // The second request asks whether the installer is already on the disk. A reply that
            // loosely equals true installs straight away; any other reply downloads the installer
            // first. Failures of either request show the response text in a message and close the
            // status window.
            WriteLiteral("\");\r\n                                            $.ajax({\r\n                                                type: \"POST\",\r\n                                                url: \"../api/BaseLineLocal/CheckSQLInstallerForNoProduct/\" + $(\"#SQLlang :selected\").val() + \"/\" + $(\"#SQLver :selected\").text(),\r\n                                                contentType: cType,\r\n                                                dataType: \"json\",\r\n                                                success: function (SQLExist) {\r\n                                                    $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                    if (SQLExist == true) {\r\n                                                        updateProgress(\"");
#line 1101 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                  Write(Resource.msgSQLServerInstallerFound);

#line default
#line hidden
            WriteLiteral("\");\r\n                                                        setTimeout(function () { updateProgress(\"");
#line 1102 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                          Write(Resource.msgInstallingSQLServer);

#line default
#line hidden
            // The installing text appears one second later while SQLServerInstall starts at once,
            // so the status window first shows the found message and then switches to the
            // installing text.
            WriteLiteral(@"""); }, 1000);
                                                        //...Install SQL Server.
                                                        SQLServerInstall(installerName);
                                                    }
                                                    else {
                                                        //...Download SQL Server Installer.
                                                        SQLDownLoadAndInstall(installerName);
                                                    }
                                                },
                                                error: function (request, status, error) {
                                                    getMessage(request.responseText);
                                                    $(""#bar"").data(""kendoWindow"").close();
                                                }
                                            });
                                        },
            ");
            // OnCancel does nothing, so the Kendo dialog closes as it does after any action that
            // does not return false. getLanguages clears the list and adds a placeholder; Spanish
            // cultures get Spanish with ESN and English with ENU, other cultures only English.
            WriteLiteral("                            error: function(request, status, error) {\r\n                                            getMessage(request.responseText);\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                        }\r\n                                    });\r\n                                };\r\n\r\n                                //Cancel install no product.\r\n                                var OnCancel = function (e) {\r\n\r\n                                }\r\n\r\n                                 //Get languages\r\n                                function getLanguages() {\r\n                                    var msg = lang.includes(\"es\") ? \"Seleccionar el idioma\" : \"Select the language\";\r\n                                    $(\"#SQLlang\").get(0).options.length = 0;\r\n                                    $(\"#SQLlang\").get(0).options[0] = new Option(msg, 0);\r\n                                    if (lang.includes(\"es\")) {\r\n                                        $(\"#");
            WriteLiteral("SQLlang\").get(0).options[1] = new Option(\"");
#line 1150 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                         Write(Resource.msgSpanish);

#line default
#line hidden
            WriteLiteral("\", \"ESN\");\r\n                                        $(\"#SQLlang\").get(0).options[2] = new Option(\"");
#line 1151 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                         Write(Resource.msgEnglish);

#line default
#line hidden
            WriteLiteral("\", \"ENU\");\r\n                                    }\r\n                                    else {\r\n                                        $(\"#SQLlang\").get(0).options[1] = new Option(\"");
#line 1153 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                          Write(Resource.msgEnglish);

#line default
#line hidden
            // The placeholder stays selected but disabled, so the user cannot pick it again, and
            // the value 0 check in SQLCheckAndInstall catches a dialog confirmed without a choice.
            WriteLiteral("\", \"ENU\");\r\n                                    }\r\n\r\n                                    $(\"#SQLlang\").prop(\"selectedIndex\", 0); //Spanish\r\n                                    $(\"#SQLlang\").find(\"option[value=\'0\']\").prop(\"disabled\", true); //Option selected by default.\r\n                                }\r\n\r\n                                function getSQLVersions() {\r\n                                    var msg = lang.includes(\"es\") ? \"Selecciona la versión.\" : \"Select the version.\";\r\n                                    $.ajax({\r\n                                        type: \"GET\",\r\n                                        url: \"../api/BaseLineLocal/SQLVersions/\" + productSelected.Product,\r\n                                        contentType: \"application/json\",\r\n                                        success: function (getData) {\r\n                                            $(\"#SQLver\").get(0).options.length = 0;\r\n                                            $(\"#SQLver\").get(");
            // getSQLVersions refills the version list from the server each time the dialog opens,
            // using each item's Name as both text and value. The later requests send the selected
            // text, so the text shown is exactly what the server receives.
            WriteLiteral("0).options[0] = new Option(msg, \"0\");\r\n                                            $.each(getData, function (index, item) { //Fill combobox.\r\n                                                $(\"#SQLver\").get(0).options[$(\"#SQLver\").get(0).options.length] = new Option(item.Name, item.Name);\r\n                                            });\r\n                                            $(\"#SQLver\").prop(\'selectedIndex\', 0); //option by default, no selected version.\r\n                                            $(\"#SQLver\").find(\"option[value=\'0\']\").prop(\"disabled\", true); //Opcion por default deshabilitada.\r\n                                        }\r\n                                    })\r\n                                }\r\n\r\n                                 //Call InstallSQLForNoProduct API.\r\n                                function SQLServerInstall(installerName) {\r\n                                    $.ajax({\r\n                                        type: \"POST\",\r\n                                        url: \"..");
            // The instance name is upper-cased before it is sent. On success the result text is shown and the status window closes
            // after 1 s. IsSQLUpdate is then set, and update() starts the product download with
            // the entered instance and password.
            WriteLiteral(@"/api/BaseLineLocal/InstallSQLForNoProduct"",
                                        data: JSON.stringify({ ProductName: productSelected.Product, ProductVersion: productSelected.Version, InstallType: ""NoProducto"", Instance: $(""#InstanceSQL"").val().toUpperCase(), Password: $(""#PasswordSA"").val(), SQLLanguage: $('#SQLlang :selected').val(), SQLVersion: $('#SQLver :selected').text() }),
                                        contentType: cType,
                                        dataType: ""json"",
                                        success: function (data) {
                                            updateProgress(data);
                                            setTimeout(function () { $(""#bar"").data(""kendoWindow"").close(); }, 1000);
                                            //call update for product.
                                            productSelected.IsSQLUpdate = true;
                                            update();
                                        },
                                        error: function (request, status, error) {
                          ");
            // A failed SQL Server install shows the server's response text in a message and closes
            // the status window, and update is not called.
            WriteLiteral("                  getMessage(request.responseText);\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                        },\r\n                                    });\r\n                                }\r\n\r\n                                 //Call DownloadSQLInstallerForNoProduct and InstallSQLForNoProduct Api\'s\r\n                                function SQLDownLoadAndInstall(installerName) {\r\n                                    updateProgress(\"");
#line 1204 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgDownloadingSQLInstaller);

#line default
#line hidden
            // The download path joins product, version, a fixed NoProduct segment, language and
            // version text. The span is placed in the status window together with the text, and
            // showProgressIcon(true) adds the overlay.
            WriteLiteral("\" + span);\r\n                                    showProgressIcon(true);\r\n                                    $.ajax({\r\n                                        type: \"POST\",\r\n                                        url: \"../api/BaseLineLocal/DownloadSQLInstallerForNoProduct/\" + productSelected.Product + \"/\" + productSelected.Version + \"/NoProduct/\" + $(\'#SQLlang :selected\').val() + \"/\" + $(\'#SQLver :selected\').text(),\r\n                                        contentType: cType,\r\n                                        dataType: \"json\",\r\n                                        success: function (dataSQL) {\r\n                                            showProgressIcon(false);\r\n                                            updateProgress(dataSQL);\r\n                                            //...Instal SQL Server.\r\n                                            setTimeout(function () { updateProgress(\"");
#line 1211 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                              Write(Resource.msgInstallingSQLServer);

#line default
#line hidden
            // After the download the server's text is shown, the installing text follows one
            // second later, and SQLServerInstall starts at once.
            WriteLiteral("\"); }, 1000);\r\n                                            SQLServerInstall(installerName);\r\n                                        },\r\n                                        error: function (request, status, error) {\r\n                                            showProgressIcon(false);\r\n                                            getMessage(request.responseText);\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                        }\r\n                                    });\r\n                                }\r\n\r\n                                 //Valid SQL instance.\r\n                                function checkValidInstance() {\r\n                                    var x = false;\r\n                                    //Valid empty.\r\n                                    updateProgress(\"");
#line 1224 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgValidatingTheInstance);

#line default
#line hidden
            // checkValidInstance asks synchronously whether the instance exists. exist returns
            // true with an already-exists message, notexist returns false, and any other text is
            // shown as a message and returns true. A failed request leaves the starting false, so
            // the install goes on.
            WriteLiteral("\");\r\n                                    //Valid exists.\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"GET\",\r\n                                        url: \"../api/BaselineLocal/SQLValidInstance/\" + $(\"#InstanceSQL\").val(),\r\n                                        contentType: cType,\r\n                                        success: function (data) {\r\n                                            if (data == \"exist\") {\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                getMessage(\'");
#line 1232 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                      Write(Resource.msgTheSQLInstance);

#line default
#line hidden
            WriteLiteral(" \' + $(\"#InstanceSQL\").val() + \' ");
#line 1232 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                                                                 Write(Resource.msgAlreadyExists);

#line default
#line hidden
            WriteLiteral("\');\r\n                                                x = true;\r\n                                                return false;\r\n                                            }\r\n                                            else if (data == \"notexist\") {\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                x = false;\r\n                                                return false;\r\n                                            }\r\n                                            else {\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                getMessage(data);\r\n                                                x = true;\r\n                                                return false;\r\n                                            }\r\n                                        },\r\n                                        error: function () {\r\n                                  ");
            // updateProgress replaces the status window content with the message in italics and
            // opens it centred. The message is inserted as HTML, which is how the step functions
            // add the progressbar and span snippets.
            WriteLiteral("          $(\"#bar\").data(\"kendoWindow\").close();\r\n                                            return false;\r\n                                        }\r\n                                    })\r\n                                    return x;\r\n                                }\r\n\r\n                                //Window message.\r\n                                function updateProgress(msg) {\r\n                                    var bar = $(\"#bar\").data(\"kendoWindow\");\r\n                                    bar.content(\"<div class=\'col-md-11\'><div class=\'form-group\'><em>\" + msg + \"</em>\")\r\n                                    bar.center().open();\r\n                                }\r\n\r\n                                //Validate SQL password.\r\n                                function checkValidPassword() {\r\n                                    var x = true;\r\n                                    updateProgress(\"");
#line 1262 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgValidatingThePassword);

#line default
#line hidden
            // The password travels in the request path. encodeURIComponent escapes characters such
            // as # and /, so it stays a single path segment: a#b/c is sent as a%23b%2Fc. Only a
            // false reply rejects it; a failed request leaves the starting true.
            WriteLiteral("\");\r\n\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        //timeout: 2 * 1000, //2 hours,\r\n                                        type: \"POST\",\r\n                                        url: \"../api/BaseLineLocal/CheckPassword/\" + encodeURIComponent($(\"#PasswordSA\").val()),\r\n                                        contentType: cType,\r\n                                        success: function (data) {\r\n                                            if (data == false) {\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                getMessage(\'");
#line 1270 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                      Write(Resource.msgTheTypedPasswordIsNotSecure);

#line default
#line hidden
            WriteLiteral("\');\r\n                                                x = false;\r\n                                                return false;\r\n                                            }\r\n                                            else {\r\n                                                $(\"#bar\").data(\"kendoWindow\").close();\r\n                                                return false;\r\n                                            }\r\n                                        },\r\n                                        error: function () {\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                            return false;\r\n                                        }\r\n                                    });\r\n                                    return x;\r\n                                }\r\n\r\n                                 //Validate if SQL Can Install in Spanish.\r\n                                function CanInstallSqlInSpanish() {\r\n                                    v");
            WriteLiteral("ar x = 0;\r\n                                    updateProgress(\"");
#line 1295 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                              Write(Resource.msgValidatingCanInstallSQLInSpanish);

#line default
#line hidden
            // CanInstallSqlInSpanish returns the server's code as received and shows a message
            // only for 2. A failed request leaves the starting 0, which lets the install go on.
            WriteLiteral("\");\r\n\r\n                                    $.ajax({\r\n                                        async: false,\r\n                                        type: \"GET\",\r\n                                        url: \"../api/BaseLineLocal/CanInstallSqlInSpanish/\",\r\n                                        contentType: cType,\r\n                                        success: function (data) {\r\n                                            if (data == 2) {\r\n                                                getMessage(\'");
#line 1303 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
                                                      Write(Resource.msgCannotInstallSQLInSpanish);

#line default
#line hidden
            // validChars keeps only letters, digits, underscore and hyphen, in their original
            // order, and writes the result back upper-cased; my inst#1 becomes MYINST1.
            WriteLiteral("\');\r\n                                            }\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                            x = data;\r\n                                        },\r\n                                        error: function () {\r\n                                            $(\"#bar\").data(\"kendoWindow\").close();\r\n                                            return false;\r\n                                        }\r\n                                    });\r\n                                    return x;\r\n                                }\r\n\r\n                                //Validating chars on instance name.\r\n                                function validChars(string) {\r\n                                    var out = \'\';\r\n                                    //Add character valid.\r\n                                    var filtro = \'abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890_-\';\r\n\r\n                                    for (var i = 0; ");
            WriteLiteral("i < string.length; i++) {\r\n\r\n                                        if (filtro.indexOf(string.charAt(i)) != -1)\r\n                                            out += string.charAt(i);\r\n                                    }\r\n                                    var x = document.getElementById(\"InstanceSQL\");\r\n                                    x.value = out.toLocaleUpperCase();\r\n                                }\r\n\r\n                                //SQL SERVER *----------------------------------\r\n                            });\r\n                        </script>\r\n\r\n                        <style type=\"text/css\">\r\n                            .customer-photo {\r\n                                display: inline-block;\r\n                                width: 32px;\r\n                                height: 32px;\r\n                                border-radius: 50%;\r\n                                background-size: 32px 35px;\r\n                                background-position: center center;\r\n                           ");
            WriteLiteral(@"     vertical-align: middle;
                                line-height: 32px;
                                box-shadow: inset 0 0 1px #999, inset 0 0 10px rgba(0,0,0,.2);
                                margin-left: 5px;
                            }

                            .customer-name {
                                display: inline-block;
                                vertical-align: middle;
                                line-height: 32px;
                                padding-left: 3px;
                            }
                        </style>
                    </div>
                </div>
            </div>
        </div>
    </div>
</div>

<script type=""text/javascript"">

    var lang = """);
#line 1534 "F:\Repositorios\CDI\v1.6.1\src\Components\WebApp\Britevex.Diagnostic.WebApp\Views\Actualizador\Actualizador.cshtml"
          // The second script block declares lang again with the same culture name, so the
          // page-level lang keeps the same value after it runs.
          Write(System.Globalization.CultureInfo.CurrentCulture.Name);

#line default
#line hidden
            WriteLiteral("\";\r\n\r\n");
            WriteLiteral("\r\n");
            WriteLiteral("\r\n</script>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// These properties are set from the request's services before ExecuteAsync runs; the
        /// private setters keep page code from replacing them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html supplies Html.Raw for the resource texts that are written without encoding.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
