/*
 * Renders an object as aligned "label: value" lines in a StringBuilder by walking its public
 * properties with reflection. GetProperties starts from a vSphere DynamicProperty, names each
 * value by a dotted path such as config.hardware, and recurses into arrays and nested Vim25Api
 * objects. Write and GetLabel keep values in one column after a 4-space margin and a 76-character
 * label field, also on continuation lines. A failure on one property becomes an #Exception line
 * and the walk goes on.
 */
using System;
using System.Linq;
using System.Text;

namespace VMInfoFace.Interface
{
    internal static class Helper
    {
        #region Private Properties

        private static string Margin
        {
            get
            {
                return new string(' ', 4);
            }
        }

        #endregion Private Properties

        #region Private Methods

        /// <summary>
        /// Pads label plus colon to 76 characters so values line up, e.g. "name" gives "name:" and
        /// 71 spaces; an empty label gives 76 spaces, the same width; a label over 75 characters
        /// gets ": " and pushes its value out of the column.
        /// </summary>
        private static string GetLabel(string pLabel)
        {
            int length = 75;

            if (pLabel.Length == 0)
                return new string(' ', length + 1);

            if (pLabel.Length > length)
                return pLabel + ": ";
            else
                return pLabel + ":" + new string(' ', length - pLabel.Length);
        }

        private static void Write(this StringBuilder pText, string pLabel, string pValue)
        {
            // Each line break in the value is followed by the margin and a blank label, so later
            // lines start in the value column; pValue must not be null.
            pValue = pValue.Replace("\n", "\n" + Margin + GetLabel(""));
            pText.AppendLine(Margin + GetLabel(pLabel) + pValue);
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// A null val is written as "is null" without walking; otherwise the property name becomes
        /// the path prefix for the value's own properties.
        /// </summary>
        public static void GetProperties(this StringBuilder pText, Vim25Api.DynamicProperty pObject)
        {
            object objectValue;
            string objectName;

            objectValue = pObject.val;
            objectName = pObject.name;
            if (objectValue == null)
            {
                Write(pText, objectName, "is null");
                return;
            }

            GetProperties(pText, objectValue, objectName);
        }

        public static void GetProperties(this StringBuilder pText, object pObject, string pObjectName = "")
        {
            // Every public property of the runtime type is visited, each in its own try, so one
            // failing getter does not stop the others.
            System.Reflection.PropertyInfo[] propertyInfos = pObject.GetType().GetProperties();
            string propertyName;
            string name = "";
            object value = null;

            foreach (System.Reflection.PropertyInfo propertyInfo in propertyInfos)
            {
                try
                {
                    try
                    {
                        // Indexed properties cannot be read without arguments, so only their
                        // parameter names are appended to value.
                        if (propertyInfo.GetIndexParameters().Length > 0)
                        {
                            foreach (System.Reflection.ParameterInfo parameterInfo in propertyInfo.GetIndexParameters())
                            {
                                value += parameterInfo.Name;
                            }
                        }
                        else
                        {
                            value = propertyInfo.GetValue(pObject, null);
                            // Null and empty results are replaced by the texts "is null" and "is
                            // empty", so the steps after this get a non-null value.
                            if (value == null)
                            {
                                value = "is null";
                            }

                            if (value.ToString().Length == 0)
                            {
                                value = "is empty";
                            }

                            // String, int and byte arrays are recognised by their default ToString
                            // type name and joined with ", ", e.g. an int[] of 1, 2, 3 becomes "1,
                            // 2, 3", so they are written as one value and not walked as arrays
                            // below.
                            if (value.ToString() == "System.String[]")
                            {
                                string s = "";
                                foreach (string item in (string[])value)
                                {
                                    if (s.Length > 0)
                                    {
                                        s = s + ", ";
                                    }

                                    s = s + item;
                                }

                                value = s;
                            }

                            if (value.ToString() == "System.Int32[]")
                            {
                                string s = "";
                                foreach (int item in (int[])value)
                                {
                                    if (s.Length > 0)
                                    {
                                        s = s + ", ";
                                    }

                                    s = s + item.ToString();
                                }

                                value = s;
                            }

                            if (value.ToString() == "System.Byte[]")
                            {
                                string s = "";
                                foreach(byte item in (byte[])value)
                                {
                                    if (s.Length > 0)
                                    {
                                        s = s + ", ";
                                    }
                                    s = s + item.ToString();
                                }
                                value = s;
                            }

                        }

                    }
                    catch (Exception e)
                    {
                        Write(pText, "#Exception (read and check value, value: " + (value == null ? "is null" : value.ToString()) + ")", e.Message + (e.InnerException == null ? "" : " InnerException: " + e.InnerException.Message));
                        // The failure is written with whatever value was read so far, then value
                        // becomes the error text so the steps below still write one line under the
                        // property name.
                        value = "#Exception: " + e.Message;
                    }

                    propertyName = propertyInfo.Name;
                    name = pObjectName + "." + propertyName;

                    // If value is array
                    {
                        // Remaining arrays are cast to object[], which holds for arrays of
                        // reference types; the line shows the count and each element is walked
                        // with a 1-based index, e.g. device[1], device[2].
                        if (value.GetType().IsArray)
                        {
                            object[] array = (object[])value;
                            Write(pText, name, value.ToString() + "    count: " + array.Length);
                            int arrayNumber = 0;
                            string arrayName = "";
                            foreach (object item in array)
                            {
                                arrayNumber++;
                                arrayName = name + "[" + arrayNumber + "]";
                                GetProperties(pText, item, arrayName);
                            }
                        }
                        else
                        if (value.ToString().Contains("Vim25Api."))
                        {
                            if (value == null)
                            {
                                Write(pText, name, value + "    is null");
                            }
                            else
                            {
                                // A value whose text contains "Vim25Api." is taken as a nested API
                                // object: its text is written, then its own properties are walked
                                // with name as prefix.
                                Write(pText, name, value.ToString());
                                GetProperties(pText, value, name);
                            }
                        }
                        else
                        {
                            Write(pText, name, value.ToString());
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors from the array cast, the recursion or writing end here as one
                    // #Exception line naming the property path.
                    Write(pText, "#Exception (" + name + ")", e.Message + (e.InnerException == null ? "" : " InnerException: " + e.InnerException.Message));
                }
            }
        }

        #endregion Public Methods
    }
}
