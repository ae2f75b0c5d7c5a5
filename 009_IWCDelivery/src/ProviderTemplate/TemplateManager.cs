/*
 * Supplies report template names and a database category for each document type. A lazily created
 * singleton fills the static TemplateDictionary the first time Instance is read, so template
 * lookups should go through Instance rather than straight to TemplateDictionary. getTemplate turns
 * missing entries into an empty string. getDBType maps the same type names to a DatabaseType
 * through its own case-sensitive switch.
 */
using System;
using IWCSQLStorage.SQLQM;

namespace IWCDelivery.ProviderTemplate
{
    public class TemplateManager
    {

        /// <summary>
        /// Volatile so that a thread reading it outside the lock never sees a partly published
        /// instance during double-checked locking.
        /// </summary>
        private static volatile TemplateManager instance = null; 

        private static object syncInst = new object(); 

        private TemplateManager()
        {
            // Running loadTemplate in the private constructor ties the dictionary's filling to the
            // single creation of the singleton.
            this.loadTemplate();
                     
        }

        public static TemplateManager Instance
        
        {
            get
            {
                // First check without the lock keeps later reads cheap. The second check inside
                // the lock stops two threads that both saw null from each building an instance.
                if (instance == null)
                {
                    lock (syncInst)
                    {
                        if (instance == null)
                        {
                            instance = new TemplateManager();
                        }
                            
                    }
                }

                return instance;
            }
        }


        /// <summary>
        /// Lookup ignores case through TemplateDictionary. Null and empty both come back as
        /// string.Empty, so callers only need IsNullOrEmpty. For example "nomina" yields
        /// "Plantilla_Nomina_CFDI.rdl".
        /// </summary>
        public string getTemplate(string docType)
        {                        
            var strValue = TemplateDictionary.getTemplate(docType);

            if (strValue == null || strValue.Equals(string.Empty))
            {
                return string.Empty;
            }
            else
            {
                return strValue;
            }            
        }

        public DatabaseType getDBType(string docType)
        {
            // Exact-case match, unlike getTemplate. "Pago" and "Nomina" map to MASTER, the other
            // listed types to REPORTE, and anything else, including "pago", falls to ALL.
            switch (docType)
            {
                case "Retenciones":
                    return DatabaseType.REPORTE;
                case "Pago":
                    return DatabaseType.MASTER;
                case "CatalogoCuentas":
                    return DatabaseType.REPORTE;
                case "Balanza":
                    return DatabaseType.REPORTE;
                case "AuxiliarCuentas":
                    return DatabaseType.REPORTE;
                case "AuxiliarFolios":
                    return DatabaseType.REPORTE;
                case "Polizas":
                    return DatabaseType.REPORTE;
                case "Cuentas13":
                    return DatabaseType.REPORTE;
                case "Balanza13":
                    return DatabaseType.REPORTE;
                case "AuxiliarCuentas13":
                    return DatabaseType.REPORTE;
                case "AuxiliarFolios13":
                    return DatabaseType.REPORTE;
                case "Polizas13":
                    return DatabaseType.REPORTE;
                case "DPIVA":
                    return DatabaseType.REPORTE;
                case "Nomina":
                    return DatabaseType.MASTER;
                default:
                    return DatabaseType.ALL;
            }            
        }

        
        /// <summary>
        /// Several keys share a file: "Cuentas13" reuses the CatalogoCuentas template, and each
        /// "…13" variant reuses its base type's file.
        /// </summary>
        private void loadTemplate()
        {
            TemplateDictionary.setTemplate("Retenciones", "Plantilla_Retenciones_CFDI.rdl");
            TemplateDictionary.setTemplate("Pago", "Plantilla_Generica_Pagos.rdl");
            TemplateDictionary.setTemplate("CatalogoCuentas", "Plantilla_Cuentas_CFDI.rdl");
            TemplateDictionary.setTemplate("Balanza", "Plantilla_Balanza_CFDI.rdl");
            TemplateDictionary.setTemplate("AuxiliarCuentas", "Plantilla_AuxiliarCuentas_CFDI.rdl");
            TemplateDictionary.setTemplate("AuxiliarFolios", "Plantilla_AuxiliarFolios_CFDI.rdl");
            TemplateDictionary.setTemplate("Polizas", "Plantilla_Polizas_CFDI.rdl");
            TemplateDictionary.setTemplate("Cuentas13", "Plantilla_Cuentas_CFDI.rdl");
            TemplateDictionary.setTemplate("Balanza13", "Plantilla_Balanza_CFDI.rdl");
            TemplateDictionary.setTemplate("AuxiliarCuentas13", "Plantilla_AuxiliarCuentas_CFDI.rdl");
            TemplateDictionary.setTemplate("AuxiliarFolios13", "Plantilla_AuxiliarFolios_CFDI.rdl");
            TemplateDictionary.setTemplate("Polizas13", "Plantilla_Polizas_CFDI.rdl");
            TemplateDictionary.setTemplate("DPIVA", "Plantilla_DPIVA_CFDI.rdl");
            TemplateDictionary.setTemplate("Nomina", "Plantilla_Nomina_CFDI.rdl");            
        }
    }
}
