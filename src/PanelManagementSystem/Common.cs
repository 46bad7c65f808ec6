/*
 * Web helpers that test whether the current ASP.NET session holds data and turn enum types into
 * lists or dictionaries for binding to controls.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace PanelManagementSystem
{
    public static class Common
    {
        /// <summary>
        /// Expired means no session object or a session with zero items; any one stored item counts
        /// as live.
        /// </summary>
        public static bool IsSessionExpired
        {
            get
            {
                if (HttpContext.Current.Session == null)
                    return true;
                else if (HttpContext.Current.Session.Count > 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// A constant: it returns true on every call.
        /// </summary>
        public static bool IsRouting
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Names and values come from two separate calls, both listed in value order, so index i
        /// pairs the same member; an enum value's ToString gives its name, so for BidFollowUpStatus
        /// the pairs are ("Done","Done") and ("NotDone","NotDone").
        /// </summary>
        public static List<KeyValuePair<string, string>> BindToEnum(Type enumType)
        {
            // Get all the values
            string[] displayValues = Enum.GetNames(enumType);
            Array values = Enum.GetValues(enumType);
            List<KeyValuePair<string, string>> strings = new List<KeyValuePair<string, string>>();

            for (int i = 0; i < displayValues.Length; i++)
                strings.Add(new KeyValuePair<string, string>(displayValues[i].ToString(), values.GetValue(i).ToString()));


            return strings;
        }
        /// <summary>
        /// For BidFollowUpStatus the result is {0:"----Select----", 1:"done", 2:"notdone"}; a TEnum
        /// that is not an enum throws ArgumentException.
        /// </summary>
        public static System.Collections.Generic.IDictionary<int, string> GetAll<TEnum>() where TEnum : struct
        {
            Type enumeratedType = typeof(TEnum);

            if (!enumeratedType.IsEnum)
                throw new System.ArgumentException("Enumeration type is expected.");
            System.Collections.Generic.Dictionary<int, string> keyValuePairs = new System.Collections.Generic.Dictionary<int, string>();
            // Key 0 is reserved for the placeholder, so an enum member equal to 0
            // is not listed separately.
            keyValuePairs.Add(0, "----Select----");
            // Each value is unboxed as int, so TEnum is expected to be int-based, and two names
            // sharing one non-zero value would make Add throw on the repeated key.
            foreach (int val in Enum.GetValues(enumeratedType))
            {
                if (val == 0)
                    continue;
                string value = Enum.GetName(enumeratedType, val);
                keyValuePairs.Add(val, value.ToString().ToLower());
            }
            

            return keyValuePairs;
        }


        


        
    }

    
}
