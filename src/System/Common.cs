/*
 * Looks up a setting by key, taking the application config value when present and otherwise asking
 * SettingsManager for stored settings with that key.
 */
using System.Collections.Generic;
using PMSBL.Entity;
using PMSBL.Manager;

namespace System
{
    public static class Common
    {

        public static string GetSettingValue(string Key)
        {
            string result = System.Configuration.ConfigurationManager.AppSettings[Key];
            if (result != null)
            {
                return result;
            }
            else
            {
                // Only Key is set on the query object; the manager uses it to select settings.
                Settings setting = new Settings();
                SettingsManager panelistsystemstringsmanger = new SettingsManager();
                List<Settings> lstpanelistsystemstring = new List<Settings>();
                setting.Key = Key;
                lstpanelistsystemstring = panelistsystemstringsmanger.SettingsMultipleValueGet(setting);
                if (lstpanelistsystemstring != null)
                {
                    // When several settings come back, only the first entry's Value is used.
                    return lstpanelistsystemstring[0].Value.ToString();
                }
                else
                {
                    // A null list from the manager yields an empty string instead of an exception.
                    return string.Empty;
                }
               
            }

        }
       
    }
}
