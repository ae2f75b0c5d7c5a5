#pragma warning disable 1591

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Instalador__indexController), @"mvc.1.0.view", @"/Views/Instalador/_indexController.cshtml")]
namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.TagHelpers;
#line 1 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\_ViewImports.cshtml"
using Britevex.Diagnostic.WebApp;

#line default
#line hidden
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"7b3dcf1cbc691d4477bfefc48c970f474ee5108b", @"/Views/Instalador/_indexController.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"741a713d20a7cad4d509712f845524359038f92a", @"/Views/_ViewImports.cshtml")]
    public class Views_Instalador__indexController : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<script type=\"text/javascript\" charset=\"UTF-8\">\r\n    //agregar listener al textbox de código postal para que al presionar algo diferente de números con el método soloNumeros, lleve acabo el preventDefault\r\n    document.getElementById(\"datCP\").addEventListener(\'keypress\', function (e) {\r\n        if (!model.soloNumeros(event)) {\r\n            e.preventDefault();\r\n        }\r\n    });\r\n\r\n    var controller = {\r\n        productos: function () {\r\n            $(\'#productosLorlerel .Product\').click(model.seleccionProducto);\r\n        },\r\n        otrosProductos: function () {\r\n            $(\'#otrosProductos .OtherProduct\').click(model.seleccionProducto);\r\n        },\r\n        botonesOpciones: function () {\r\n            $(\'#btnDiagnoseLite\').click(function () { model.accederDiagnostico(true); });\r\n            $(\'#btnDiagnoseComplete\').click(model.accederDiagnostico);\r\n            $(\'#btnDiagnose\').click(model.accederDiagnostico);\r\n            $(\'#btnInstall\').click(model.prepararFormulario);\r\n            $(\'#Opciones .icoReload\').click(func");
            WriteLiteral(@"tion () {
                model.obtenerProductosInstalados(() => {
                    model.cargarProductosInterfaz();
                    model.carlcularBotones();
                    model.prepararInterfazDescargas(false);
                });
            });
            $('#Opciones .icoInformacion').click(function () {
                model.ModoNOEdicionDatosPersonales();
                model.getEndUserData();
                $(""#computerDataModal"").modal(""show"");
            });
            $('#Opciones .icoExportUserInfo').click(function () {
                //$('#exportDataModal').modal();
                model.exportUserData();
            });

            $($('#OpcionesInstalador button')[0]).click(model.iniciarProcesoAutomatico);
            $($('#OpcionesInstalador button')[1]).click(model.prepararProcesamientoManual);
            $($('#OpcionesInstalador button')[2]).click(model.cancelarInstalacion);
        },
        botonesActualizaciones: function () {
");
            WriteLiteral(@"            $('#actualizacion .btnSaveConfig').click(function () {
                var jqActualizacion = $('#actualizacion');
                model.agregarConfiguracionActualizaciones(jqActualizacion.find('[name=""Producto""]').val(), jqActualizacion.find('[name=""Dias""]').val(), jqActualizacion.find('[name=""Hora""]').val())
            });

            $('#left-tabs-tab-actualizacion').click(model.prepararModuloActualizaciones);

            $('#btnRecargar').click(function () {
                $('#gridLogs').data('kendoGrid').dataSource.read();
                $('#gridLogs').data('kendoGrid').refresh();
            });
        },
        agregarAccionesEdicionActualizaciones: function (jqElemento, product) {
            var actDias = jqElemento.find('.actDias');
            actDias.change(function (event) {
                this.parentElement.children[0].innerHTML = this.options[this.selectedIndex].text;
            });

            var actHora = jqElemento.find('.actHora');
            actHora.change(function (event) {
                this.parentElement.children[0].innerHTML = this.value;
            });

            jqElemento.find('.icoSave').click(function (event) {
                var jqRowProduct = $(event.currentTarget).parent().parent();
                //data-name .getAttribute('data-name') .attr('data-name');
                model.agregarConfiguracionActualizaciones(jqRowProduct.find('.actProducto').attr('data-name'), jqRowProduct.find('[name=""Dias""]').val(), jqRowProduct.find('[name=""Hora""]').val());
                jqRowProduct.find('.icoSave').addClass('hidden');
                jqRowProduct.find('.icoEditCancel').addClass('hidden');
                //$('#actualizacion .btnSaveConfig').attr('disabled', false);
            });

            jqElemento.find('.icoEditCancel').click(model.modoLecturaProductoActualizaciones);

            jqElemento.find('.icoEdit').click(model.modoEdicionProductoActualizaciones);
            jqElemento.find('.icoDelete').click(function () { model.quitarConfiguracionActualizaciones(product) });
        },
        agregarAccionesEdicionConfigDescarga: function (jqElemento) {
            jqElemento.find('.icoEditCt').click(function () { model.modoEdicionConfigDescarga('Ct') });
            jqElemento.find('.icoEditBa').click(function () { model.modoEdicionConfigDescarga('Ba') });
            jqElemento.find('.icoEditNom').click(function () { model.modoEdicionConfigDescarga('Nom') });
            jqElemento.find('.icoEditCom').click(function () { model.modoEdicionConfigDescarga('Com') });
            jqElemento.find('.icoEditSPr').click(function () { model.modoEdicionConfigDescarga('SPr') });
            jqElemento.find('.icoEditFE').click(function () { model.modoEdicionConfigDescarga('FE') });

            jqElemento.find('.icoSaveCt').click(function () { model.modoLecturaConfigDescarga('Ct') });
            jqElemento.find('.icoSaveBa').click(function () { model.modoLecturaConfigDescarga('Ba') });
            jqElemento.find('.icoSaveNom').click(function () { model.modoLecturaConfigDescarga('Nom') });
            jqElemento.find('.icoSaveCom').click(function () { model.modoLecturaConfigDescarga('Com') });
            jqElemento.find('.icoSaveSPr').click(function () { model.modoLecturaConfigDescarga('SPr') });
            jqElemento.find('.icoSaveFE').click(function () { model.modoLecturaConfigDescarga('FE') });

        },
        eventosFormulario: function () {
            $('#formularioInstalacion #preInstancia').click(function (event) {
                this.nextElementSibling.value = this.value;
            });

            $('#formularioInstalacion #formProductInstallTipo').change(function (event) {
                model.ajusteFormularioTipoInstalacion();
            });

            $('#formularioInstalacion [name=""DbEngine""]').change(function (event) {
                model.ajusteFormularioTipoInstalacion();
            });

            $('#formularioInstalacion [name=""InstallServiceSupportProcess""]').change(function (event) {
                model.changeStatusChkSync();
            });

            $('#formularioInstalacion [name=""IpADD""]').change(function (event) {
                if (this.value.trim() == '127.0.0.1') {
                    this.value = 'localhost';
                }
            });

            $('#btnAccesoSDK').click(function () {
                model.PrepararSDK();
            });

            $('#btnAccesoADD').click(function () {
                model.PrepararADD();
            });

            $('#btnConfiguracionIndependiente').click(function () {
                model.PrepararConfiguracionIndependiente();
            });

            $('#btnAccesoInstalacion').click(function () {
                model.prepararProcesoInstalacion(false);
            });

            $('#tab_Diagnosticador').click(function () {
                $('.overlay').removeClass('hidden');
            });

            $('#btnEditarDatosPersonales').click(function () {
                if ($('#btnEditarDatosPersonales').text() == ""Editar"") {
                    //Se presiono Editar
                    model.programasPrerequisitos.btnCancelIsPermitted = true;
                    model.PrepararEdicionDatosPersonales();

                    //$('#datCorreoContacto').focus();
                    $('#btnEditarDatosPersonales').html(""Guardar"");
                }
                else {
                    //Se presiono Guardar

                    if (model.validaDatosPersonales() == true) {
                        //valido el RFC
                        if (model.validarInputRFC($('#datRFC').val()) == false) {
                            model.addResponseModal(1, tools.capitalizeText('");
#line 125 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\_indexController.cshtml"
                                                                        Write(Britevex.Diagnostic.WebApp.Properties.Resource.strRFCError);

#line default
#line hidden
            WriteLiteral(@"'));
                            return;
                        }
                        // valida el CP
                        if ($('#datEstado').val() == '' || $('#datMunicipio').val() == '') {
                            model.addResponseModal(1, '");
#line 130 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\_indexController.cshtml"
                                                                Write(Britevex.Diagnostic.WebApp.Properties.Resource.CPNotValid);

#line default
#line hidden
            WriteLiteral("\' + \' \' + $(\'#datCP\').val());\r\n                            return;\r\n                        }\r\n                        // valido el correo\r\n                        if ($(\'#datCorreoContacto\').val() != \'\') {\r\n                            if (model.validateEmail($(\'#datCorreoContacto\').val()) == false) {\r\n                                model.addResponseModal(1, tools.capitalizeText(\'");
#line 135 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\_indexController.cshtml"
                                                                                            Write(Britevex.Diagnostic.WebApp.Properties.Resource.strEmailError);

#line default
#line hidden
            WriteLiteral(@"'));
                                return;
                            }
                        }

                        model.saveEndUserData();
                        model.ModoNOEdicionDatosPersonales();
                        $('#btnEditarDatosPersonales').html(""Editar"");
                        //$('#btnCancelDatosPersonales').click();
                        $('#computerDataModal .close').click();
                    }
                    else {
                        model.addResponseModal(1, tools.capitalizeText('");
#line 145 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\_indexController.cshtml"
                                                                    Write(Britevex.Diagnostic.WebApp.Properties.Resource.strIncompleteInfo);

#line default
#line hidden
            WriteLiteral(@"'));
                        return;
                    }
                    $('#closeModalComputerData').removeClass('hidden');
                }
            });

            $('#btnCancelDatosPersonales').click(function () {
                model.ModoNOEdicionDatosPersonales();
                $('#btnEditarDatosPersonales').html(""Editar"");
                $('#computerDataModal .close').click();
            });

            $(""#datCP"").keyup(function () {
                if ($('#datCP').val().length == 5) {
                    model.getCP()
                }
            });

            $('#btnShowCompData').click(function () {
                $('#computerDataModal').scrollTop(0);
            });

            $('#computerDataModal').on('show.bs.modal', function () {

            });

            $('#computerDataModal').on('hidden.bs.modal', function () {
                $('#btnCancelDatosPersonales').click();
            });

            $('#datCorreoContacto').blur(function () {
                if (model.programasPrerequisitos.emailContent != $('#datCorreoContacto').val()) {
                    model.getEndUserDataWithEmail();
                }
            });

            $('#datCorreoContacto').focus(function () {
                model.programasPrerequisitos.emailContent = $('#datCorreoContacto').val();
            });

            $(""#iconInfoStrongPassword"").click(function () {
                model.addResponseModal(0, '");
#line 186 "C:\WorkSpace\DesarrolloCAFI_v2.0\WebApp\Views\Instalador\_indexController.cshtml"
                                     Write(Html.Raw(Britevex.Diagnostic.WebApp.Properties.Resource.msgStrongPassword));

#line default
#line hidden
            WriteLiteral(@"');
            });

            $(""#formularioInstalacion [name='password']"").blur(function (event) {
                if ($('#iconInfoStrongPassword').is(':visible'))
                    model.ValidateStrongPassword(this.value);
            });
            //$('#btnExportPerData').click(function () {
            //    model.exportUserData();
            //});
        }
    };
</script>

<script type=""text/javascript"" charset=""UTF-8"">
    $(document).ready(function () {
        $(document).ajaxStart(() => {
            $('#Opciones .icoReload').hide();
            model.showLoading();
        });
        $(document).ajaxStop(() => {
            $('#Opciones .icoReload').show();
            model.hideLoading();
        });
        model.prepararInterfazProductos();
        model.prepararModalMensajes();
        controller.otrosProductos();
        controller.botonesOpciones();
        controller.botonesActualizaciones();
        controller.eventosFormulario();
    });
</script>");
        }
        #pragma warning restore 1998

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }

        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
