/*
 * Runs checks on API response headers and on numeric type codes, and shows a red popup message
 * beside a control. The header checks read status as text and match it against the NormalStatus
 * names ERROR or FAILED. The type checks compare an id, passed as an int or a string, against
 * fixed sets of codes. One shared instance is created on the first GetInstance call and reused
 * after that, and FindVisualParent walks the WPF visual tree upward.
 */
using engineeringTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using APIStatus = engineeringTool.Models.NormalStatus;

namespace engineeringTool.Services
{
    public class ValidationService
    {
        static ValidationService instance =null;

        /// <summary>
        /// Creates the instance on the first call; every later call returns that same object.
        /// </summary>
        public static ValidationService GetInstance()
        {
            if(instance == null)
            {
                instance = new ValidationService();
            }
            return instance;
        }

        /// <summary>
        /// Builds a new popup on each call, placing the message on a red TextBlock at the control;
        /// StaysOpen false lets WPF close it when the user clicks outside. It returns false every
        /// time.
        /// </summary>
        public  bool ShowValidationPopup(UIElement control, string message)
        {
            Popup popup = new Popup();
            TextBlock textBlock = new TextBlock();

            popup.PlacementTarget = control;
            textBlock.Text = message;
            textBlock.Background = Brushes.Red;
            popup.Child = textBlock;
             popup.IsOpen = true;
            popup.StaysOpen = false;
            return false;
        }

        /// <summary>
        /// Returns the API's error text only when status is ERROR or FAILED and error.message is
        /// non-empty. A null header, any other status, or a missing message falls back to the
        /// NO_FAILED_MESSAGE_FROM_API resource. Example: status FAILED with an empty message
        /// returns the resource text.
        /// </summary>
        public string  CheckAPIErrorStatus(ResponseHeader responseHeader)
        {
            
            if (responseHeader != null)
            {
                if (responseHeader.status == APIStatus.ERROR.ToString() || responseHeader.status == APIStatus.FAILED.ToString())
                {
                    if (responseHeader.error != null && !string.IsNullOrEmpty(responseHeader.error.message))
                    {
                        return responseHeader.error.message;
                    }

                }
            }
            return engineeringTool.Properties.Resources.NO_FAILED_MESSAGE_FROM_API;
        }

        /// <summary>
        /// True only when status is ERROR or FAILED and error.statusCode equals the
        /// TOKEN_CHANGE_STATUS resource text. The comparison is ordinal string equality, so it is
        /// case sensitive.
        /// </summary>
        public bool CheckTokenExpiredStatus(ResponseHeader responseHeader)
        {
            if (responseHeader != null) {
                if(responseHeader.status == APIStatus.ERROR.ToString() || responseHeader.status == APIStatus.FAILED.ToString())
                {
                    if (responseHeader.error != null && responseHeader.error.statusCode == engineeringTool.Properties.Resources.TOKEN_CHANGE_STATUS)
                    {
                        return true;
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Same status test, but without looking at error, so a failed header with no error object
        /// still returns true.
        /// </summary>
        public bool CheckErrorStatus(ResponseHeader responseHeader)
        {
            if (responseHeader != null)
            {
                if (responseHeader.status == APIStatus.ERROR.ToString() || responseHeader.status == APIStatus.FAILED.ToString())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches only the exact texts 1, 2 and 4; inputs such as " 2", "02" or null return false.
        /// </summary>
        public bool CheckBACnetTypeForScan(string type)
        {
            if (type == 1.ToString()  ||
                type == 2.ToString() ||
                type == 4.ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for 994, 993 or 996 as text; this set shares no code with the BACnet scan check.
        /// </summary>
        public bool CheckTrendTypeForScan(string type)
        {
            if (type == 994.ToString() ||
                type == 993.ToString() ||
                type == 996.ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Int check for 1, 2, 994 and 993; unlike the BACnet scan check it leaves out 4, and
        /// unlike the trend check it leaves out 996.
        /// </summary>
        public bool CheckItemIsDevice(int deviceTypeId)
        {
            if (deviceTypeId == 1 ||
                deviceTypeId == 2 || 
                deviceTypeId == 994 ||
                deviceTypeId == 993
                )
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Accepts exactly the codes 3 through 8; for example 5 passes and 9 fails.
        /// </summary>
        public bool CheckMeterType(int typeId)
        {
            if (typeId == 3 || typeId == 4
                 || typeId == 6 || typeId == 5
                  || typeId == 7 || typeId == 8
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only code 9 passes.
        /// </summary>
        public bool CheckDeviceAndContainerObjectType(int typeId)
        {
            if (typeId == 9)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inverse test: any string other than 1, 2 or 9 returns true, including null and the empty
        /// string.
        /// </summary>
        public bool CheckContainerTypeForSubContainer(string typeId)
        {
            if (typeId != 2.ToString() && typeId != 1.ToString() && typeId != 9.ToString())
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Accepts 1, 2 and 99, plus the meter codes 3 to 8 through CheckMeterType; for example 5
        /// passes and 9 fails.
        /// </summary>
        public bool CheckContainerTypeOfMeterAndCategoryAndTemplate(int typeId)
        {
            if(typeId == 2 || typeId == 1 || typeId == 99 ||
                CheckMeterType(typeId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares against the lowercased name of CategoryType.SYSTEM, so the input must already
        /// be lowercase; the uppercase form returns false.
        /// </summary>
        public bool CheckCategoryType(string typeId)
        {
            if (typeId == CategoryType.SYSTEM.ToString().ToLower())
            {
                return true;
            }
            return false;
        }


        

        /// <summary>
        /// Climbs one parent at a time and returns the nearest ancestor of type T, or null at the
        /// root; the child itself is never tested. Recursion depth equals the number of levels
        /// climbed.
        /// </summary>
        public T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(child);

            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return FindVisualParent<T>(parentObject);
        }


        /// <summary>
        /// The widest code set in this class: 1 to 4, 993, 994, 996 and 997. Codes 3 and 997 pass
        /// here even though they fail both scan checks.
        /// </summary>
        public bool CheckValidationBACnetAndTrendTypeForDrag(int type)
        {
            if (type == 1 ||
                type == 2 ||
                type == 3 ||
                type == 4 ||
                type == 994 ||
                type == 993 ||
                type == 997 ||
                type == 996)
            {
                return true;
            }

            return false;
        }
    }

}
