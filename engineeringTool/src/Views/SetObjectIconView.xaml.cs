/*
 * Shows the icons from UserDetail as choices, pre-marks the tree item's current icon, and on Yes
 * writes the chosen icon back into that tree item. The constructor loads the list into the grid,
 * then marks the icon whose id matches the item's. Each checked radio button records its icon, and
 * Yes accepts only an icon with a non-empty id; otherwise a message asks the user to pick one.
 */
using engineeringTool.BusinessL;
using engineeringTool.CommonControls;
using engineeringTool.Controls;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Properties;
using engineeringTool.Services;
using engineeringTool.Trend;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace engineeringTool.Views
{
    /// <summary>
    /// Lets the user choose the object icon of a tree item
    /// </summary>
    public partial class SetObjectIconView : CustomWindow
	{
		#region Fields

		/// <summary>
		/// Icon list bound to the grid; setting isSelected on an entry is what pre-checks it.
		/// </summary>
		private List<ObjectIcon> objectIcons = new List<ObjectIcon>();
		/// <summary>
		/// Replaced by the data context of each radio button that gets checked.
		/// </summary>
		private ObjectIcon selectedObjectIcon = new ObjectIcon();
        private EngineeringToolView eView = null;
        private TreeViewData viewData = null;

        #endregion

        #region Constructors

        public SetObjectIconView(TreeViewData treeViewData, EngineeringToolView engineeringToolView)
		{
			InitializeComponent();
            eView = engineeringToolView;
            viewData = treeViewData;
            BindObjectIcons(treeViewData);
			SetObjectIcon(treeViewData);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Binds object icon to grid
		/// </summary>
		private void BindObjectIcons(TreeViewData data)
		{
			objectIcons = UserDetail.GetObjectIcon();
			GrdObjectIcon.ItemsSource = objectIcons;
			SetObjectIcon(data);
		}

        /// <summary>
        /// Checks the selected object icon according to type
        /// </summary>
        private void SetObjectIcon(TreeViewData data)
        {
			if (data.objectIcon != null && data.objectIcon.id != null && data.objectIcon.id.Length > 0)
            {
                if (objectIcons != null)
                {
                    // Matches by id; when found, the icon's name goes into Tag and the entry is
                    // flagged as selected.
                    ObjectIcon selectedobjIcon = objectIcons.Find(iT => iT.id == data.objectIcon.id);
                    if (selectedobjIcon != null)
                    {
						Tag = selectedobjIcon.name;
						selectedobjIcon.isSelected = true;
                    }

					GrdObjectIcon.ItemsSource = objectIcons;
                }
            }
        }

        #endregion

        #region Events

        private void ChkObjectItem_checked(object sender, RoutedEventArgs e)
        {
            RadioButton rbtn = sender as RadioButton;
            if (selectedObjectIcon != null)
            {
                // If the button's data context is not an ObjectIcon this becomes null, and Yes
                // then shows the selection message.
                selectedObjectIcon = rbtn.DataContext as ObjectIcon;
            }
        }

        /// <summary>
        /// Selects object icon for type
        /// </summary>
        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            if (selectedObjectIcon != null && selectedObjectIcon.id != null && selectedObjectIcon.id.Length > 0)
            {
				// Changes the caller's tree item in place and stamps its update time; DialogResult
				// = true tells the caller the item changed.
				viewData.objectIcon = selectedObjectIcon;
                viewData.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                DialogResult = true;
            }
            else
            {
                CustomMessageBox.Show(FixStrings.MessageBoxInformationString, ValidationMessage.SelectObjectIcon, MessageBoxButton.OK, MessageBoxImage.Information, this);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

    }
}
