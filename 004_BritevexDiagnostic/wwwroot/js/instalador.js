// Objetos model y tools que usa el script _indexController de Instalador/Index. Cada función que
// consulta al servidor hace la petición que dice su nombre y llena el elemento de la página.
var tools = {
    capitalizeText: function (text) {
        return text ? text.charAt(0).toUpperCase() + text.slice(1) : text;
    }
};

var model = {
    productos: [],
    productoSeleccionado: null,
    programasPrerequisitos: { btnCancelIsPermitted: false, emailContent: '' },
    datosPersonales: ['#datNombre', '#datRFC', '#datCorreoContacto', '#datTelefono', '#datCP'],

    get: function (url, success) {
        return $.ajax({ url: url, type: 'GET', async: false, success: success, error: function (xhr) { model.addResponseModal(1, xhr.responseText || xhr.statusText); } });
    },
    post: function (url, data, success) {
        return $.ajax({ url: url, type: 'POST', async: false, contentType: 'application/json', data: JSON.stringify(data), success: success, error: function (xhr) { model.addResponseModal(1, xhr.responseText || xhr.statusText); } });
    },

    showLoading: function () { $('.overlay').removeClass('hidden'); },
    hideLoading: function () { $('.overlay').addClass('hidden'); },
    prepararModalMensajes: function () { $('#responseModal').modal({ show: false }); },
    // type 0: información, 1: error
    addResponseModal: function (type, message) {
        $('#responseModal .modal-body').html(message).toggleClass('text-danger', type == 1);
        $('#responseModal').modal('show');
    },
    // Mensajes de un Response de LinkSystems.
    mostrarMensajes: function (response) {
        model.addResponseModal(response.success ? 0 : 1, $.map(response.messages, function (m) { return m.message; }).join('<br/>'));
    },

    // Productos instalados
    prepararInterfazProductos: function () {
        model.obtenerProductosInstalados(function () {
            model.cargarProductosInterfaz();
            model.carlcularBotones();
        });
    },
    obtenerProductosInstalados: function (callback) {
        model.get('/Diagnosticador/GetSystemProductVersion', function (data) {
            model.productos = data;
            if (callback) callback();
        });
    },
    cargarProductosInterfaz: function () {
        var lista = $('#productsListForInstaller').empty();
        $.each(model.productos, function (i, p) {
            lista.append($('<div class="Product"/>').attr('data-name', p.Product)
                .append($('<span class="LabelProduct"/>').text(p.Product))
                .append($('<span class="LabelProductVersion"/>').text(p.Version + (p.spString ? ' ' + p.spString : '')))
                .append($('<span class="LabelReleaseDate"/>').text(p.InstallType)));
        });
        controller.productos();
    },
    // La exportación de datos del usuario solo se ofrece cuando el servicio la permite.
    carlcularBotones: function () {
        model.get('/Diagnosticador/ValidExportAccess', function (access) { $('#Opciones .icoExportUserInfo').toggle(access); });
        $('#OpcionesInstalador button').prop('disabled', model.productoSeleccionado == null);
    },
    seleccionProducto: function (event) {
        $('.Product, .OtherProduct').removeClass('selected');
        var elemento = $(event.currentTarget).addClass('selected');
        model.productoSeleccionado = elemento.attr('data-name') || elemento.attr('paquete');
        $('#OpcionesInstalador button').prop('disabled', false);
    },
    accederDiagnostico: function (lite) {
        window.location = '/Diagnosticador/Diagnosticador' + (lite === true ? '?lite=true' : '');
    },

    // Datos del usuario final
    ModoNOEdicionDatosPersonales: function () {
        $(model.datosPersonales.join(',')).prop('readonly', true);
    },
    PrepararEdicionDatosPersonales: function () {
        $(model.datosPersonales.join(',')).prop('readonly', false);
    },
    llenarDatosPersonales: function (data) {
        $('#datNombre').val(data.Nombre); $('#datRFC').val(data.RFC); $('#datCorreoContacto').val(data.Correo);
        $('#datTelefono').val(data.Telefono); $('#datCP').val(data.CP); $('#datEstado').val(data.Estado); $('#datMunicipio').val(data.Municipio);
        model.datosUsuario = data;
    },
    getEndUserData: function () {
        model.get('/Diagnosticador/GetEndUserDatas', model.llenarDatosPersonales);
    },
    getEndUserDataWithEmail: function () {
        model.get('/Diagnosticador/GetEndUserDataWithEmail?email=' + encodeURIComponent($('#datCorreoContacto').val()) + '&ID=' + encodeURIComponent((model.datosUsuario || {}).ID || ''), function (data) {
            if (data.ID) model.llenarDatosPersonales(data);
        });
    },
    getCP: function () {
        model.get('/Diagnosticador/GetCPDatas?Codigo=' + $('#datCP').val(), function (response) {
            $('#datEstado').val(response.success ? response.data.Estado : '');
            $('#datMunicipio').val(response.success ? response.data.Municipio : '');
        });
    },
    saveEndUserData: function () {
        model.post('/api/BaseLineLocal/SaveEndUserDatas', { AllData: $.extend({}, model.datosUsuario, {
            Nombre: $('#datNombre').val(), RFC: $('#datRFC').val(), Correo: $('#datCorreoContacto').val(), Telefono: $('#datTelefono').val(),
            CP: $('#datCP').val(), Estado: $('#datEstado').val(), Municipio: $('#datMunicipio').val()
        }) }, function (saved) { model.addResponseModal(saved ? 0 : 1, saved ? 'Datos guardados' : 'No se guardaron los datos'); });
    },
    exportUserData: function () {
        model.get('/Diagnosticador/ExportUserData', function (path) { model.addResponseModal(0, path); });
    },
    validaDatosPersonales: function () {
        return $('#datNombre').val() != '' && $('#datRFC').val() != '' && $('#datCP').val() != '';
    },
    validarInputRFC: function (rfc) {
        return /^[A-ZÑ&]{3,4}\d{6}[A-Z\d]{3}$/.test((rfc || '').toUpperCase());
    },
    validateEmail: function (email) {
        return /^[^\s@]+@[^\s@]+\.[^\s@]+$/.test(email);
    },
    soloNumeros: function (event) {
        return /[0-9]/.test(String.fromCharCode(event.which || event.keyCode));
    },

    // Actualizaciones automáticas
    prepararModuloActualizaciones: function () {
        model.get('/Actualizaciones/GetConfigurationProduct', function (data) {
            var lista = $('#actualizacion .placeProducts').empty();
            model.configuracionActualizaciones = data;
            $.each(data, function (i, p) {
                var fila = $('<div class="Header act"/>')
                    .append($('<span class="actProducto"/>').attr('data-name', p.productDescription).text(p.productDescription))
                    .append($('<span/>').append($('<label/>').text(p.day)).append($('<select name="Dias" class="actDias hidden"/>').append($.map(['Domingo', 'Lunes', 'Martes', 'Miércoles', 'Jueves', 'Viernes', 'Sábado'], function (d, n) { return $('<option/>').val(n).text(d); })).val(p.day)))
                    .append($('<span/>').append($('<label/>').text(p.hour)).append($('<input type="time" name="Hora" class="actHora hidden"/>').val(p.hour)))
                    .append('<span><span class="ico icoEdit"></span><span class="ico icoSave hidden"></span><span class="ico icoEditCancel hidden"></span><span class="ico icoDelete"></span></span>');
                lista.append(fila);
                controller.agregarAccionesEdicionActualizaciones(fila, p.productDescription);
            });
        });
    },
    agregarConfiguracionActualizaciones: function (product, day, hour) {
        var products = $.grep(model.configuracionActualizaciones || [], function (p) { return p.productDescription != product; });
        products.push({ productDescription: product, day: day, hour: hour });
        model.post('/Actualizaciones/SaveConfigurationProduct', { products: products }, model.prepararModuloActualizaciones);
    },
    quitarConfiguracionActualizaciones: function (product) {
        model.post('/Actualizaciones/SaveConfigurationProduct', { products: $.grep(model.configuracionActualizaciones || [], function (p) { return p.productDescription != product; }) }, model.prepararModuloActualizaciones);
    },
    modoEdicionProductoActualizaciones: function (event) {
        $(event.currentTarget).closest('.act').find('.actDias, .actHora, .icoSave, .icoEditCancel').removeClass('hidden');
    },
    modoLecturaProductoActualizaciones: function (event) {
        $(event.currentTarget).closest('.act').find('.actDias, .actHora, .icoSave, .icoEditCancel').addClass('hidden');
    },

    // Configuración de descargas
    prepararInterfazDescargas: function (editable) {
        model.get('/api/BaseLineLocal/GetDownloadMode/', function (data) {
            var lista = $('#descargaConfig').empty();
            $.each(data.downloadDatas || [], function (i, d) {
                lista.append($('<div class="Header"/>').attr('data-product', d.Product)
                    .append($('<span class="LabelTipo"/>').text(d.Product))
                    .append($('<select name="DownloadMode"/>').prop('disabled', !editable).append('<option value="automatica">automatica</option><option value="manual">manual</option>').val(d.DownloadMode)));
            });
        });
    },
    modoEdicionConfigDescarga: function (product) {
        $('#descargaConfig [data-product^="' + product + '"] select').prop('disabled', false);
    },
    modoLecturaConfigDescarga: function (product) {
        var fila = $('#descargaConfig [data-product^="' + product + '"]');
        model.post('/api/BaseLineLocal/SaveDownloadSettings', { Product: fila.attr('data-product'), DownloadMode: fila.find('select').val(), Installed: 1 });
        fila.find('select').prop('disabled', true);
    },
    openModalExportLinks: function () {
        model.get('/Diagnosticador/GetAllVersion?Type=', function (data) {
            model.addResponseModal(0, $.map(data, function (v) { return v.Name + ' ' + v.Version; }).join('<br/>'));
        });
    },

    // Instalación
    prepararFormulario: function () {
        $('#formularioInstalacion').removeClass('hidden');
    },
    ajusteFormularioTipoInstalacion: function () {
        var terminal = $('#formularioInstalacion #formProductInstallTipo').val() == 'Terminal';
        $('#formularioInstalacion [name="IpSDK"], #formularioInstalacion [name="IpADD"]').closest('.form-group').toggle(terminal);
    },
    changeStatusChkSync: function () {
        $('#formularioInstalacion [name="SynkWithWOpen"]').prop('disabled', !$('#formularioInstalacion [name="InstallServiceSupportProcess"]').is(':checked'));
    },
    PrepararSDK: function () {
        model.get('/Diagnosticador/GetIpSDK?system=' + model.productoSeleccionado, function (response) {
            $('#formularioInstalacion [name="IpSDK"]').val(response.data);
        });
    },
    PrepararADD: function () {
        model.get('/Diagnosticador/GetADDData?system=' + model.productoSeleccionado, function (response) {
            var add = response.data || {};
            $('#formularioInstalacion [name="IpADD"]').val(add.Ip); $('#formularioInstalacion [name="InstanceADD"]').val(add.Instance);
            $('#formularioInstalacion [name="UserADD"]').val(add.User); $('#formularioInstalacion [name="PasswordADD"]').val(add.Password);
        });
    },
    PrepararConfiguracionIndependiente: function () {
        $('#formularioInstalacion [name="IpADD"]').val('localhost');
    },
    datosInstalacion: function () {
        var datos = { Product: model.productoSeleccionado };
        $.each($('#formularioInstalacion').serializeArray(), function (i, campo) { datos[campo.name] = campo.value; });
        return datos;
    },
    prepararProcesoInstalacion: function () {
        model.post('/api/LinkSystems/ValidatePrerequisitesInstallationProduct', model.datosInstalacion(), model.mostrarMensajes);
    },
    iniciarProcesoAutomatico: function () {
        model.post('/api/LinkSystems/InstallProcess', model.datosInstalacion(), model.mostrarMensajes);
    },
    prepararProcesamientoManual: function () {
        model.post('/api/BaseLineLocal/ProductInstallers', model.datosInstalacion(), function (data) {
            // La lista de instaladores, o el mensaje de error como texto.
            model.addResponseModal(typeof data == 'string' ? 1 : 0, typeof data == 'string' ? data : $.map(data.InstallProduct, function (p) { return p.InstallerName; }).join('<br/>'));
        });
    },
    cancelarInstalacion: function () {
        $('#formularioInstalacion').addClass('hidden')[0] && $('#formularioInstalacion')[0].reset();
    },
    ValidateStrongPassword: function (password) {
        model.post('/api/BaseLineLocal/CheckPassword/' + encodeURIComponent(password), null, function (valid) {
            if (!valid) $('#iconInfoStrongPassword').click();
        });
    }
};
