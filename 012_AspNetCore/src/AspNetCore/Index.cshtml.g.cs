#pragma warning disable 1591

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Instalador_Index), @"mvc.1.0.view", @"/Views/Instalador/Index.cshtml")]
namespace AspNetCore
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    #line 1 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\_ViewImports.cshtml"
    using Britevex.Diagnostic.WebApp;

    #line 2 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\_ViewImports.cshtml"
    using Britevex.Diagnostic.WebApp.Models;

#line default
#line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"39973496771fee297d31ee494047a1de0740bc3b", @"/Views/Instalador/Index.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"741a713d20a7cad4d509712f845524359038f92a", @"/Views/_ViewImports.cshtml")]
    public partial class Views_Instalador_Index : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral(@"
<!--DIAGNOSTICADOR-->

<div class=""panel-pane xpane-grid pane-product_block"">
    <!--PRODUCTOS-->
    <div class=""panel-pane pane-product"">
        <div id=""productosLorlerel"" class=""tabs-left "">

            <br />
            <div class=""tab-content"">
                <div class=""productos-lorlerel section seccion-estaciones"">
                    <div class=""panel-pane"">
                        <div class=""pane-our-nucleus-ctn"">

                            <div class=""desc-tabs"">Productos instalados</div>
                            <div class=""Info"">
                                <!--ENCABEZADO-->
                                <div class=""Header"">
                                    <div class=""col-md-12"">
                                        <span class=""LabelProduct"">
                                            <img class=""britevexImg"" src=""/Images/ProductLorlerel/product_logoc_britevex.png"">
                                        </span>
                                        <span class=""LabelProductVersion"">
                                            Ve");
            WriteLiteral(@"rsión
                                        </span>
                                        <span class=""LabelReleaseDate"">
                                            Revisión
                                        </span>
                                        <!--<span class=""Opciones"">Opciones</span>-->
                                        <div id=""Opciones"" class=""LabelOptions"">
                                            <span class=""ico icoReload""></span>
                                            <span class=""ico icoInformacion""></span>
                                            <span class=""ico icoExportUserInfo""></span>
                                        </div>
                                    </div>
                                </div>
                                <!--fin ENCABEZADO-->
                                <div id=""productsListForInstaller"">
                                    <!--PRODUCTOS-->
                                </div>
                                <!--fin PRODUCTOS-->
                            </div>
                        </div>
                    </div>
                </div>
");
            WriteLiteral(@"            </div>
            <!--tab: opciones del instalador-->
            <div class=""tab-content"">
                <div class=""productos-lorlerel section seccion-estaciones"">
                    <div class=""panel-pane"">
                        <div class=""pane-our-nucleus-ctn"">
                            <div class=""desc-tabs"">Instalador</div>
                            <div class=""Info"">

                                <div id=""OpcionesInstalador"">
                                    <button data-bind=""op"" type=""button"" class=""SearchUpdates"">Ejecutar instalación automática</button>
                                    <button type=""button"" class=""SearchUpdates"">Ejecutar instalación manual</button>
                                    <button type=""button"" class=""SeeHistory"">Cancelar instalación</button>
                                </div>

                            </div>
                        </div>
                    </div>
                </div>
            </div>
 ");
            WriteLiteral(@"           <!--tab: opciones de actualizaciones-->
            <div class=""productos-lorlerel section seccion-estaciones"">
                <div class=""panel-pane"">
                    <div class=""pane-our-nucleus-ctn"">
                        <div class=""desc-tabs"">Actualizaciones</div>
                        <div class=""Info"">
                            <div id=""actualizacion"">
                                <div>
                                    <h4>
                                        Desactivar Actualizaciones Automáticas de Producto
                                    </h4>
                                    <div class=""Header act"">
                                        <span class=""LabelProduct"">Producto</span>
                                        <span class=""LabelVersion"">Días</span>
                                        <span class=""LabelDate"">Hora</span>
                                        <span class=""LabelOptions"">Opciones</span>
                                    </div>
                                    <div class=""placeProducts"">
                                    </div>
");
            WriteLiteral(@"                                    <div class=""Header actHeaderBtn"">
                                        <!--<button type=""button"" class=""ButtonUpdate"">Guardar</button>-->
                                    </div>
                                </div>
                            </div>
                            <div>
                                <h4>Log de Actividad del Servicio de Actualizaciones</h4>
                                <div id=""gridLogs"">
                                    <div class=""header"">
                                        <span class=""LabelFecha"">Fecha</span>
                                        <span class=""LabelUsuario"">Usuario</span>
                                        <span class=""LabelDescripcion"">Descripción</span>
                                        <ul class=""contenido"">
                                            <li>
                                                <span class=""LabelFecha"">27/07/2014 11:28:38</span>
                                                <span class=""LabelUsuario"">Administrador</span>
                          ");
            WriteLiteral(@"                      <span class=""LabelDescripcion"">
                                                    Usuario Administrador: ha modificado actividad para Producto: Balanza.
                                                </span>
                                            </li>
                                        </ul>
                                        <span class=""BtnRefrescar"">
                                            <button id=""btnRecargar"" type=""button"">Recargar</button>
                                        </span>
                                    </div>
                                </div>
                                <div class="""">
                                    <div id=""campoError"" class="""">
                                        <span>
                                        </span>
                                    </div>
                                </div>
                            </div>
                        </div>
                    </div>
                </div>
            </div>
            <!--tab: datos para descarga-->
    ");
            WriteLiteral(@"        <div class=""productos-lorlerel section seccion-estaciones"">
                <div class=""panel-pane"">
                    <div class=""pane-our-nucleus-ctn"">
                        <div class=""desc-tabs"">Descarga</div>
                        <div class=""Info"">
                            <div id=""descarga"">
                                <div class=""Header"">
                                    <span class=""LabelTipo"">Tipo</span>
                                    <span class=""LabelUser"">Usuario</span>
                                    <span class=""LabelPassword"">Password</span>
                                    <span class=""LabelAcc"">Accesorios</span>
                                    <span class=""LabelVersion"">Versión</span>
                                    <span class=""LabelOp"">Opciones</span>
                                </div>

                                <div id=""descargaConfig"" class=""placeProducts"">
                                </div>
      ");
            WriteLiteral(@"                          <!--<div class=""Header actHeaderBtn"">
                                    <button type=""button"" class=""ButtonUpdate"">Guardar</button>
                                </div>-->
                            </div>
                            <div class=""download_updateLinks"">
                                <p id=""download"">
                                    Opción para descargar actualizaciones manualmente le redireccionará a la página http://www.software-vendor.example
                                        para iniciar descarga de actualizaciones. Dar clic <a href=""http://www.software-vendor.example/productos"" target=""_blank"">aquí</a> para Continuar.
                                </p>
                                <p id=""expandDownloadPath"">
                                    <span>
                                        Se requiere autorización de ubicación para agregar nueva carpeta de descargas
                                    </span>
                                    <span>
                                        <a href=""#"" taget=""_self"" id=""expandPath"">Aceptar</a>
                                    </span>
                                ");
            WriteLiteral(@"</p>
                                <p id=""addDownloadPath"">
                                    <span>
                                        Agregar nueva ruta de descarga.
                                    </span>
                                    <span>
                                        <input id=""lorlerelSource"" type=""text"" placeholder=""Nueva ruta para actualizaciones"" />
                                    </span>
                                    <span>
                                        <a href=""#"" id=""addPath"">Aceptar</a>
                                    </span>
                                </p>
                                <p id=""displayResponse"" class=""hidden"">
                                    <span id=""responseContent""></span>
                                </p>
                            </div>
                            <div class=""download_updateLinks"">
                                <p id=""download"">
                                    desde aquí   <a  href=""javascript:void(0)"" onclick=""model.openModalExportLinks();"">obten links de descarga</a> .
");
            WriteLiteral(@"                                </p>
                            </div>
                        </div>

                    </div>
                </div>
            </div>

        </div>

        <div class=""tab-pane"">
        </div>
    </div>

    <!--PRODUCTOS ADICIONALES-->
    <div class=""panel-pane pane-product"">
        <div id=""otrosProductos"" class=""tabs-left "">

            <br />

            <div class=""tab-content"">
                <div class=""productos-lorlerel section seccion-estaciones"">
                    <div class=""panel-pane"">
                        <div class=""pane-our-nucleus-ctn"">

                            <div class=""desc-tabs"">Adicional</div>
                            <div class=""Info"">

                                <div class=""OtherProducts"">
                                    <h2>Descargas Inmediatas</h2>
                                    <!--async-->
");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 195 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.Financial);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/product_prm128_logof.png\">\r\n                                            </span>\r\n\r\n                                            ");
#line 200 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.Financial));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 206 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.RealState);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/sw_ras_logof.png\">\r\n                                            </span>\r\n\r\n                                            ");
#line 211 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.RealState));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 217 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.Professionals);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/sw_cndmp_logof.png\">\r\n                                            </span>\r\n\r\n                                            ");
#line 222 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.Professionals));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 228 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.Educational);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/product_ecq_logof.svg\">\r\n                                            </span>\r\n\r\n                                            ");
#line 233 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.Educational));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 239 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.HealthServices);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/sw_presysalud_logof.png\">\r\n                                            </span>\r\n\r\n                                            ");
#line 244 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.HealthServices));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 250 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.Recreativo);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/product_cmprf_logof.svg\">\r\n                                            </span>\r\n\r\n                                            ");
#line 256 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.Recreativo));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 262 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.HospitalityAssitance);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/sw_hsp_logof.png\">\r\n                                            </span>\r\n\r\n                                            ");
#line 267 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.HospitalityAssitance));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 273 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.FnBAssistance);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/product_rst_logof.png\">\r\n                                            </span>\r\n\r\n                                            ");
#line 278 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.FnBAssistance));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                    <div class=\"OtherProduct\" paquete=");
#line 284 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                                               Write(Britevex.Diagnostic.Tracking.Enums.ProductPackage.Others);

#line default
#line hidden
            WriteLiteral(">\r\n                                        <div>\r\n                                            <span class=\"img\">\r\n                                                <img src=\"/Images/ProductLorlerel/product_logoc_britevex.png\">\r\n                                            </span>\r\n                                            ");
#line 288 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\Index.cshtml"
                                       Write(await Html.PartialAsync("_productsControlerInform", Britevex.Diagnostic.Tracking.Enums.ProductPackage.Others));

#line default
#line hidden
            WriteLiteral("\r\n                                        </div>\r\n                                    </div>\r\n\r\n");
            WriteLiteral("                                </div>\r\n                            </div>\r\n                        </div>\r\n                    </div>\r\n                </div>\r\n            </div>\r\n        </div>\r\n\r\n        <div class=\"tab-pane\">\r\n        </div>\r\n    </div>\r\n\r\n</div>\r\n\r\n");
            DefineSection("Scripts", async() => {
                WriteLiteral("\r\n\r\n    ");
                Write(await Html.PartialAsync("_computerData"));
                WriteLiteral("\r\n    ");
                Write(await Html.PartialAsync("_indexController"));
            }
            );
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
