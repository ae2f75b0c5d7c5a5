using System;
using System.Runtime.Serialization;

namespace Britevex.Diagnostic.Schema.EnumLists
{
    /// <summary>
    /// Each item kind gets an implicit number from 0 in this order, so COM is the default.
    /// Inserting or reordering members changes the number an already stored or serialized value
    /// maps to, so append new kinds after DerivedApp.
    /// </summary>
    [Serializable()]
    [DataContract()]
    /// <summary>
    /// Tipos de elementos que se pueden agregar en un diagnóstico
    /// </summary>
    public enum DerivedType
    {
        /// <summary>
        /// Datos de un componente COM
        /// </summary>
        COM,
        /// <summary>
        /// Datos de un puerto
        /// </summary>
        Port,
        /// <summary>
        /// Datos de una conexión a base de datos
        /// </summary>
        Database,
        /// <summary>
        /// Ruta de un archivo o directorio
        /// </summary>
        FileSystem,
        /// <summary>
        /// Clave del registro de windows
        /// </summary>
        WindowsRegistry,
        /// <summary>
        /// Servicio de windows
        /// </summary>
        WindowsService,
        /// <summary>
        /// Aplicación que es un servicio web o conexión a un servicio web
        /// </summary>
        WebService,
        /// <summary>
        /// Requisito de aplicación
        /// </summary>
        Requirements,
        /// <summary>
        /// Prerequisitio de aplicación
        /// </summary>
        Prerequisites,
        /// <summary>
        /// Información 
        /// </summary>
        Information,
        /// <summary>
        /// Protocolo de aplicación
        /// </summary>
        Protocol,
        /// <summary>
        /// Aplicación de tercero
        /// </summary>
        DerivedApp,

    }
}
