/*
 * Static helpers for a WPF BACnet engineering tool. They cover keyboard state queries, ASCII
 * Base64 round trips, and turning BACnet enum names into display text. They also split
 * underscore-joined object ids into BacnetObjectInfo and map object type names to numeric ids. The
 * members share no state and can be called in any order. Most parsers swallow exceptions and hand
 * back 0, an empty value or the input, sometimes after logging through EtLogs with the name from
 * GetCurrentMethodName.
 */
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Threading;
using engineeringTool.Entities;
using engineeringTool.Models;
using System.Net.NetworkInformation;

namespace engineeringTool.BusinessL
{
    public static partial class Utilities
    {
        /// <summary>
        /// Reads the key state at the moment of the call rather than from an event. Left and right
        /// keys are separate properties, so this is false when only the right Ctrl key is held.
        /// </summary>
        public static bool CtrlPressed
        {
            get { return (Keyboard.IsKeyDown(Key.LeftCtrl)); }
        }

        public static bool CtrlRightPressed
        {
            get { return (Keyboard.IsKeyDown(Key.RightCtrl)); }
        }

        public static bool LeftShiftPressed
        {
            get { return (Keyboard.IsKeyDown(Key.LeftShift)); }
        }

        public static bool RigthShiftPressed
        {
            get { return (Keyboard.IsKeyDown(Key.RightShift)); }
        }

        // For keyboard Key.Down
        public static bool KeyDownPressed
        {
            get { return (Keyboard.IsKeyDown(Key.Down)); }
        }

        // For keyboard Key.Up
        public static bool KeyUpPressed
        {
            get { return (Keyboard.IsKeyDown(Key.Up)); }
        }

        //Base64Encode Start
        public static string ConvertPlainTextToBase64(string plainText)
        {
            // A null input throws on Trim, lands in the catch and comes back as null.
            // Whitespace-only input returns an empty string. For example, "abc" becomes "YWJj".
            try
            {
                if (plainText.Trim(' ').Length > 0)
                {
                    // ASCII encoding turns each non-ASCII character into '?', so decoding cannot
                    // restore it.
                    byte[] plainTextBytes = System.Text.Encoding.ASCII.GetBytes(plainText);
                    return System.Convert.ToBase64String(plainTextBytes);
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                return plainText;
            }
            
        }
        //Base64Encode End

        //Base64Decode Start
        public static string ConvertBase64ToPlainText(string base64)
        {
            try
            {
                // Unlike the encoder, whitespace-only input is returned unchanged rather than as
                // an empty string.
                if (base64.Trim(' ').Length > 0)
                {
                    byte[] data = System.Convert.FromBase64String(base64);
                    return System.Text.Encoding.ASCII.GetString(data);
                }
                else
                {
                    return base64;
                }
            }
            catch (Exception ex)
            {
                // Text that is not valid Base64 throws FormatException and passes through as is,
                // so plain text fed in here comes back untouched.
                return base64;
            }
        }
        //Base64Decode End

        public static string GetBacnetNiceName(BacnetPropertyIds property)
        {
            string niceName = property.ToString();

            if (niceName.StartsWith(FixStrings.PROP))
            {
                // Five characters are dropped before underscores become spaces and the words are
                // title-cased, so PROP_OBJECT_NAME turns into "Object Name".
                niceName = niceName.Substring(5);
                niceName = niceName.Replace('_', ' ');
                niceName = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(niceName.ToLower().Trim(' '));
            }
            // Its a proprietory property !
            else
            {
                // A value with no enum member prints as its number, so such ids come out as digits
                // followed by FixStrings.PROPRIETARY.
                niceName = property.ToString() + FixStrings.PROPRIETARY;
            }

            return niceName;
        }

        public static string RemoveIntegers(this string input)
        {
            // Strips every digit and every hyphen, so "AI-12x" becomes "AIx".
            return Regex.Replace(input, @"[\d-]", string.Empty);
        }

        public static string RemoveSamicolumns(this string input)
        {
            return Regex.Replace(input, @":", string.Empty);
        }

        /// <summary>
        /// The number of an enum member, e.g. for a node kind held in property.type.
        /// </summary>
        public static int Integer(Enum value)
        {
            // Converts through the enum's underlying value and throws OverflowException for values
            // outside the int range.
            return Convert.ToInt32(value);
        }

        public static string ModifyObjectTypes(this string input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            // Lowercasing before ToTitleCase matters because ToTitleCase leaves all-capital words
            // as they are; OBJECT_ANALOG_INPUT-style names would otherwise stay in capitals.
            string result = input.Replace(FixStrings.REMOVE_OBJECT, string.Empty);
            result = result.Replace("_", " ");
            return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(result.ToLower());
        }

        public static bool IsCheckDefaultAggregation(string value)
        {
            // Only the exact string "1" yields true; "0", null and any other text all give false.
            if (value == 1.ToString())
            {
                return true;
            }else if (value == 0.ToString())
            {
                return false;
            }
            else
            {
                return false;
            }
        }

        public static double ConvertValueInLong(string value)
        {
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Parses with the current thread culture, so "1,5" reads differently by
                    // locale. Null, empty or unparseable text all yield 0, and the result is a
                    // double.
                    return double.Parse(value);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        public static double ConvertTimeIntoTotalMilliseconds(string value)
        {
          
            try
            {
                if(!string.IsNullOrEmpty(value))
                {
                    // "00:01:30" gives 90000. A bare integer such as "5" is read by TimeSpan.Parse
                    // as days, giving 432000000. Null, empty or malformed text yields 0.
                    TimeSpan interval = TimeSpan.Parse(value);
                    return interval.TotalMilliseconds;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }

        }

        public static BacnetObjectInfo GetObjectInfoFromObjectId(string input)
        {
            BacnetObjectInfo objInfo = new BacnetObjectInfo();
            try
            {
                if (input != null)
                {
                    // The layout is ip_deviceId_instanceId_typeId, so "a_b_c_d" fills all four
                    // fields. Any other part count, including a part that itself contains '_',
                    // returns a fresh BacnetObjectInfo with nothing set.
                    List<string> list = input.Split('_').ToList();

                    if (list.Count == 4)
                    {
                        objInfo.ip = list[0];
                        objInfo.deviceId = list[1];
                        objInfo.instanceId = list[2];
                        objInfo.typeId = list[3];
                        return objInfo;
                    }
                }
                return objInfo;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLinePrintLog(FixStrings.TraceErrorString + GetCurrentMethodName() + FixStrings.OBJECT_INFO_DETAIL, PrintLogs.YES.ToString());
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                return objInfo;
            }
        }

        public static BacnetObjectInfo GetObjectInfoFromObjectId(string input, int objectType)
        {
            BacnetObjectInfo objInfo = new BacnetObjectInfo();
            try
            {
                if (input != null)
                {
                    // Type 2 expects five parts with the LAN number second. Every other type
                    // expects four parts, and extra parts are ignored.
                    if(objectType == 2)
                    {
                        List<string> list = input.Split('_').ToList();
                        // Part counts are not checked. Too few parts throw
                        // ArgumentOutOfRangeException, and the object returned from the catch
                        // keeps the fields already assigned before the throw.
                        objInfo.ip = list[0];
                        objInfo.lanNo = list[1];
                        objInfo.deviceId = list[2];
                        objInfo.instanceId = list[3];
                        objInfo.typeId = list[4];
                    }
                    else
                    {
                        List<string> list = input.Split('_').ToList();
                        objInfo.ip = list[0];
                        objInfo.deviceId = list[1];
                        objInfo.instanceId = list[2];
                        objInfo.typeId = list[3];
                    }
                    
                    return objInfo;
                }
                return objInfo;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message.ToString() + input);
                return objInfo;
            }
        }

        public static string IsUsedObjectMessage(List<TreeViewData> parnetI)
        {
            string result = string.Empty;
            // An empty list gives an empty string. Otherwise the message is a header line followed
            // by one line per item with its trimmed header name. A null list throws.
            if (parnetI.Count > 0)
            {
               
                    result = result + UserMessages.SorryTheBelowObjectsInactiveStatusString +Environment.NewLine;

                    foreach (TreeViewData tmpVar in parnetI)
                    {
                        result = result + tmpVar.modifiedHeaderName.Trim() + UserMessages.ObjectHasBeenAlreadyUsedString + Environment.NewLine;
                    }
            }
           
            return result;
        }

        public static string ModifyObjectName(string input, string type, string instanceId)
        {
            string modifiedObjectName = string.Empty;
            // A colon is taken to mean the name is already decorated, so it is returned as is. For
            // example, "Pump" with type "ANALOG_INPUT" and id "3" becomes "Pump - (ANALOG_INPUT:3)
            // (0)".
            if (!input.Contains(":"))
            {
                 modifiedObjectName = input + " - (" +type + ":" + instanceId + ") (0)";
            }
            else
            {
                modifiedObjectName = input;
            }
            
            return modifiedObjectName;
        }

        public static string GetBAIDFromUserId(string value)
        {
            try
            {
                if (value.Trim(' ').Length > 0)
                {
                    // Returns the trimmed text before the first '@', so "abc @def" gives "abc".
                    // Without an '@' the value comes back unchanged. Null throws on Trim, is
                    // logged, and returns null.
                    List<string> list = value.Split('@').ToList();
                    if (list.Count > 1)
                    {
                       return list[0].Trim(' ');
                    }
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
               
            }
            return value;
        }

        public static string StringInCamelCase(string input)
        {
            if (input == null)
            {
                return string.Empty;
            }
            // Produces title case rather than camel case: "HELLO WORLD" becomes "Hello World".
            return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(input.ToLower());
        }

        public static BacnetObjectTypes GetBacnetObjectTypes(string objectType, int itemType = -1)
        {
            try
            {
                // Item types 1 and 2 return OBJECT_DEVICE whatever name is passed.
                if (itemType == 1 || itemType == 2)
                {
                    return BacnetObjectTypes.OBJECT_DEVICE;
                }
                else
                {
                    // Enum.Parse is case-sensitive and also accepts a numeric string, so "1000"
                    // gives (BacnetObjectTypes)1000 even without a member. An unknown name is
                    // logged and falls back to OBJECT_DEVICE.
                    return (BacnetObjectTypes)Enum.Parse(typeof(BacnetObjectTypes), objectType);
                }

                
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
                return BacnetObjectTypes.OBJECT_DEVICE;
            }
        }

        public static int GetBacnetObjectTypeId(this string objectType)
        {
            var values = Enum.GetValues(typeof(BacnetObjectTypes));
            foreach (var value in values)
            {
                // Both sides are trimmed and compared exactly, and the first member whose name
                // matches supplies its value.
                if (Enum.GetName(typeof(BacnetObjectTypes), value).Trim(' ') == objectType.Trim(' '))
                {
                    return (int)value;
                }
            }
            // The digits GetBacnetObjectTypeByTypeId gives for a type with no enum member (the Trend
            // schedules 1000-1002) read back as that number.
            int typeId;
            // A name that matches no member and is not digits returns 0.
            return int.TryParse(objectType.Trim(' '), out typeId) ? typeId : 0;
        }

        public static string GetBacnetObjectTypeByTypeId(int object_type)
        {
            // A defined value yields its member name, and any other int yields its digits. This
            // output round-trips through GetBacnetObjectTypeId.
            string result = ((BacnetObjectTypes)object_type).ToString();
            return result;
        }

        public static string GetUnitNameByUnitId(UserLoginDetail uL, string unitId)
        {
            if (uL != null)
            {
                if(uL.bacnetUnitType != null)
                {
                    // Linear search with exact string comparison, returning the first matching id.
                    // A null user, a null unit list or no match gives an empty string.
                    foreach (UnitType unit in uL.bacnetUnitType)
                    {
                        if (unit.id == unitId)
                        {
                            return unit.unit;
                        }
                    }
                }
            }
            return "";
            
        }

        public static bool CheckInternetConnectivity()
        {
            // Delegates to InternetAvailability, so the check's rules live there.
            return InternetAvailability.IsInternetAvailable();
           
        }


    }
}
