namespace engineeringTool.BusinessL
{
    /// <Summary>
    /// This class contains all variables used to display messages to the user in Mivono window screen. For example -  alert message "Task 
    /// completed" or confirmation message "Are you sure you want to delete".
    /// </Summary>
    public static class UserMessages
    {
        /// <Summary>
        /// This string is displayed on the Melvobex Mivono screen when an unknown response from the server is received.
        /// </Summary>
        public static string UnknowResponseFromServer { get { return "Unknown response from the server."; } }
        
        /// <Summary>
        /// This string is displayed on the Melvobex Mivono screen when the response from the server is not received.
        /// </Summary>
        public static string NoResponseFromServerString { get { return "No response from the server."; } }
        
        /// <Summary>
        /// This string is displayed on the Melvobex Mivono screen when the invalid response from the server is received.
        /// </Summary>
        public static string InvaildResponseFromServerString { get { return "Invaild response from the server."; } }
        
        /// <Summary>
        /// This string is displayed on the Melvobex Mivono screen when the delete request has been failed. 
        /// </Summary>
        public static string DeleteFailedString { get { return "Delete failed."; } }
        
        /// <Summary>
        /// This string is displayed on the Melvobex Mivono screen when the delete request has been sucessfully performed. 
        /// </Summary>
        public static string DeleteSucessString { get { return "Deleted Sucessfully."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when some objects or devices have not been scanned.
        /// </Summary>
        public static string SomeObjectOrDeviceHasNotBeenScannedString { get { return "Some object(s) or device(s) has not been scanned. Please scan the device/object or remove."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to move an object that is synchronized with the server.
        /// </Summary>
        public static string SorryObjectCanNotMoveBecauseItIsSynchronizedWithServerString { get { return "Sorry, Object can not move because it is synchronized with the server."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to drag more than one object.
        /// </Summary>
        public static string OnlyOneObjectCanBeDraggedToTheLeafNodeString { get { return "Only one object can be dragged to the leaf node."; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the BACnet controller has not been scanned yet.
        /// </Summary>
        public static string PleaseScanBACnetControllerFristString { get { return "Please scan the BACnet controller first."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to set the agrregation.
        /// </Summary>
        public static string AreYouSureYouWantToSetDefaultAggregationstring { get { return "Do you want to set the default aggregation?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to delete the unit from the mapping.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisUnitTypeString { get { return "Do you want to delete this unit?";} }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to remove the energy type from the mapping.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisEnergyTypeString { get { return "Do you want to delete this energy type?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to remove the object from the mapping.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisObjectString { get { return "Do you want to delete this object?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to remove the template.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisTemplateString { get { return "Do you want to delete the template?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to remove the meter from the device.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisMeterString { get { return "Do you want to delete this meter?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to remove the category.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisCategoryString { get { return "Do you want to delete this category?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to remove a container, device or object from the mapping.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteString { get { return "Do you want to delete?"; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to delete a container that another container is using.
        /// </Summary>
        public static string SorryYouCanNotDeleteContainerAsAnotherContainerUsingString { get { return "Sorry, you can not delete the container as another container is using the same container."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen aggregation saving has been completed.
        /// </Summary>
        public static string DefaultAggegationSavedString { get { return "Default aggregation has been saved successfully."; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen aggregation saving has been failed.
        /// </Summary>
        public static string DefaultAggegationNotSavedString { get { return "Default aggregation has not been saved successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the template has been saved successfully.
        /// </Summary>
        public static string TemplateSavedString { get { return "Template has been saved successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the template container cannot be saved.
        /// </Summary>
        public static string TemplateNotSavedString { get { return "Template has not been saved successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the empty template.
        /// </Summary>
        public static string SorryYouCanNotSaveBecauseOfTemplateContainerIsEmptyString { get { return "Sorry! You can not save because the template container is empty."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the template.
        /// </Summary>
        public static string AreYouSureYouWantSaveTemplateString { get { return "Do you want to save the template? Once saved, you will not be able to make any changes in the template."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user select more than one object.
        /// </Summary>
        public static string PleaseSelectOnlyOneObjectString { get { return "Please select only one object."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to drag an object that has already been used.
        /// </Summary>
        public static string YouCanNotDragBecuaseObjectHasBeenUsedString { get { return "You can not drag because the object has been used."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user select objects of different types.
        /// </Summary>
        public static string PleaseSelectSameTypeObjectString { get { return "Please select the same type object only."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user if tool not able to create object.
        /// </Summary>
        public static string SorrySystemCanNotCreateObjectBecauseOfString { get { return "Sorry! The System can not create object because of "; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the tries to assign device on unfreezed container.
        /// </Summary>
        public static string SorryYouCanNotDropTheDeviceTemplateFreezed { get { return "Sorry! You can not drop the device as the template container has not been freezed."; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to close.
        /// </Summary>
        public static string DoYouWantToSaveTheMappingOrNoString { get { return "Do you want to save the mapping or not?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to close.
        /// </Summary>
        public static string AreYouSureYouWantToCloseEngineeringToolString { get { return "Do you want to close the engineering tool?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the BACnet, Melvobex and Mivono panels are empty.
        /// </Summary>
        public static string BACnetAndMelvobexAndMivonoPanelAreEmptyString { get { return "BACnet, Melvobex and Mivono panels are empty."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the stop button has been clicked.
        /// </Summary>
        public static string BACnetDeviceScanningStoppedPleaseStartScanningFirstString { get { return "BACnet Device scanning is stopped. Please start the scanning first."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the tries to update aggregation on child tree.
        /// </Summary>
        public static string DoYouWantToUpdateAggreationOnChildString { get  { return "Do you want to update the aggregation on child as well?"; }}
        
        /// <Summary>
        /// This string appers on the Mivono sreen when there is no response from the server.
        /// </Summary>
        public static string ServerNotRespondingString { get { return "Server is not responding."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when there is any parsing error while presing the JSON response from the server.
        /// </Summary>
        public static string ResponsePerserErrorString { get { return "Response parse error."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the configuration url has not been added.
        /// </Summary>
        public static string ConfigurationUrlNotFoundString { get { return "Please add the configuration url."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the internet is not connected.
        /// </Summary>
        public static string PleaseCheckInternetConnectionString { get { return "Please connect the internet."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to cancle the window.
        /// </Summary>
        public static string AreYouSureWantCloseString { get { return "Do you want to close?";} }
      
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to copy the checked containers.
        /// </Summary>
        public static string AreYouSureYouWantToCopyString { get { return "Do you want to copy checked container(s) in the target container?"; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to assign the device in the selected site.
        /// </Summary>
        public static string AreYouSureYouWantAssignDeviceInSiteString { get { return "Do you want to assign the device in selected site?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to assign in the target item.
        /// </Summary>
        public static string AreYouSureYouWantAssignInString { get { return "Do you want to assign in the target item?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen to confirm not adding the listed container.
        /// </Summary>
        public static string AreYouSureYouDoNoAddContainerString { get { return "Do you not want to add the listed container?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to set the assigning the aggregation.
        /// </Summary>
        public static string SetAssignEditAggregationString { get { return "Assign/Edit Aggregation"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save without assign any aggregation.
        /// </Summary>
        public static string SetAggregationTypesString { get { return "Please select the aggregation type.";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save with the same aggregation value.
        /// </Summary>
        public static string BothSelectedAggregationTypesString { get { return "Aggregation type should not be the same in both aggregation.";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to select the aggregation.
        /// </Summary>
        public static string SetSelectedAggregationTypesDelayTimeString { get { return "Aggregation type should be delay time in the second row."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to select the aggregation.
        /// </Summary>
        public static string SetSelectedAggregationTypesDelayTimeFirstRowString { get { return "Aggregation type should be delay time in the first row."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without selecting the aggregation.
        /// </Summary>
        public static string SetSelectedAggregationPrioritiesString { get { return "Please select the aggregation sequence number."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without selecting the aggregation in row 1.
        /// </Summary>
        public static string SetSelectedAggregationPriorities1String { get { return "Please select the aggregation sequence number 1."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with same aggregation value.
        /// </Summary>
        public static string BothSetSelectedAggregationPrioritiesString { get { return "Aggregation priority should not be the same in both aggregations."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without selecting any operator.
        /// </Summary>
        public static string SetSelectedAggregationOperatorsString { get { return "Please select the operator type."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without entering the matching value.
        /// </Summary>
        public static string SetMatchValueWithValueString { get { return "Please enter the match value."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to enter the invalid value in match value in the aggregation.
        /// </Summary>
        public static string SetMatchValueWithValueDecimalString { get { return "Only numbers and decimal values are allowed."; } }
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without entering the procentage of plus.
        /// </Summary>
        public static string SetPlusPercentageString { get { return "Please enter the plus percentage."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with invalid percentage after '+' in aggregation.
        /// </Summary>
        public static string SetPlusPercentageDecimalString { get { return "Only numbers and decimal values are allowed in Plus percentage."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without entering the procentage of minus.
        /// </Summary>
        public static string SetMinuPercentageString { get { return "Please enter the minus percentage."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with invalid percentage after '-' in aggregation
        /// </Summary>
        public static string SetMinuPercentageDecimalString { get { return "Only numbers and decimal values are allowed in Minus percentage ."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without entering the delay time.
        /// </Summary>
        public static string SetDelayTimeString { get { return "Please enter the delay time."; } }


        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with a negative delay time in aggregation.
        /// </Summary>
        public static string SetDelayTimePositiveString { get { return "Only positive values are allowed in Delay time."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with 0 delay time in aggregation.
        /// </Summary>
        public static string SetDelayTimePositiveAndGreatedThanOString { get { return "Delay time value must be greater than 0."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with delay time greater then 43200 in aggregation.
        /// </Summary>
        public static string SetDelayTimePositiveAndLessThenString { get { return "Delay time value should not exceed 43200."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation without entering the analog change.
        /// </Summary>
        public static string SetMatchValueWithAnalogChangeValueString { get { return "Please enter the analog change value."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to save the aggregation with invaild analog change.
        /// </Summary>
        public static string SetMatchValueWithAnalogChangeValueDecimalString { get { return "Only numbers and decimal values are allowed in Analog change value."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the energy type has been updated successfully.
        /// </Summary>        
        public static string EnergyTypeSuccessUpdatedString { get { return "Energy type has been updated successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the configuration application is not running on the device.
        /// </Summary>
        public static string ConfigurationApplicationIsNotRunningString { get { return "Configuration application is not running on the device."; } }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the no ressponse from the device.
        /// </Summary>
        public static string NoResponeFromDeviceString { get { return "No response from the device."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the network connection is not available.
        /// </Summary>
        public static string NetworkConnectionIsNotAvailableString { get { return "Network connection is not available. Please check your network."; } }

        /// <Summary>
        /// This string appers on the Mivono sreen when the mapping has not been opened from server or local.
        /// </Summary>
        public static string OpenMappingfromServerOrLocalString { get { return "Please open the mapping from server or local."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user id does not exit in the opened mapping.
        /// </Summary>
        public static string UserIdDoesNotExistInOpenMappingString { get { return "This user id does not exist in the open mapping. Please open the correct mapping from server or local."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the local database has not been created.
        /// </Summary>
        public static string LocalDabaseNotCreatedString { get { return "Local database has not been created.";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the server url has been updated successfully.
        /// </Summary>
        public static string ConfigurationUrlUpdatedSuccessString { get { return "Server url has been updated successfully.";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the configure url has not been saved successfully.
        /// </Summary>
        public static string ConfigurationUrlFailedSuccessString { get { return "Server url has not been saved successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to delete the mapping.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteMappingString { get { return "Do you want to delete this mapping?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen after the successfull deletion of the mapping.
        /// </Summary>
        public static string LocalMappingSuccessDeleteString { get { return "Mapping has been successfully deleted.";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the deletion of the mapping has failed.
        /// </Summary>
        public static string LocalMappingFailedDeleteString { get { return "Mapping has not been successfully deleted.";} }

        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to open the mapping.
        /// </Summary>
        public static string AreYouSureYouWantToOpenMappingString { get { return "Do you want to open this mapping?";} }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to logout the device.
        /// </Summary>
        public static string AreYouSureYouWantLogoutString { get { return "Do you want to logout the device?";} }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to reset the device.
        /// </Summary>
        public static string AreYouSureYouWantResetString { get { return "Do you want to reset the device?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the user try to find the scan time.
        /// </Summary>
        public static string AreYouSureYouWantFindScanTimeString { get { return "Do you want to find the scan time?"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the device row is not selected.
        /// </Summary>
        public static string SelectRowFirstString { get { return "Please select the row first!";} }
       
        /// <Summary>
        /// This string appers on the Mivono sreen when the device process is already in progress.
        /// </Summary>
        public static string DeviceAlreadyInprogressString { get { return "Device is already in progress.";} }

        /// <Summary>
        /// This string appers on the Mivono sreen when the mapping is not open.
        /// </Summary>
        public static string OpenMappingFirstString { get { return "Please open the mapping first!"; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the template container has not been added successfully.
        /// </Summary>
        public static string TemplateContainerFailedToAddedString { get { return "Template container has not been added successfully."; } }

        /// <Summary>
        /// This string is displayed on the Mivono screen when the Melvobex device has been updated.
        /// </Summary>
        public static string MelvobexDeviceHasUpdatedSuccessString { get { return "Melvobex device has been updated successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the Melvobex device has not been updated.
        /// </Summary>
        public static string MelvobexDeviceHasUpdatedFailedString { get { return "Melvobex device has not been updated successfully."; } }
        
        /// <Summary>
        /// This string appers on the Mivono sreen when the mapping is not available yet.
        /// </Summary>
        public static string MappingIsNotAvailableYetString { get { return "Mapping is not available yet.";} }
       
        /// <Summary>
        /// This string appers when the user try to start the service.
        /// </Summary>
        public static string AreYouSureWantToStartServiceString { get { return "Do you want to start the service?";} }
        
        /// <Summary>
        /// This string appers when the user try to stop the service.
        /// </Summary>
        public static string AreYouSureWantToStopServiceString { get { return "Do you want to stop the service?";} }
        
        /// <Summary>
        /// This string appers when the user try to get the information.
        /// </Summary>
        public static string AreYouSureWantToGetInformationString { get { return "Do you want to get the information?";} }
        
        /// <Summary>
        /// This string appers when the user try to get the information but not able to.
        /// </Summary>
        public static string DidNotGetAnyInformationFromDeviceString { get { return "No information received from the device.";} }
        
        /// <Summary>
        /// This string appers when the user id does not exist in the mapping.
        /// </Summary>
        public static string MappingNotAvailableString { get { return "This user id dose not exist in the open mapping. Please open the correct mapping from server or local."; } }

        /// <Summary>
        /// This string appers when the device mapping updated / deleted against the selected object - has been failed.
        /// </Summary>
        public static string FailedToUpdateString { get { return "Failed to update, please re-try."; } }

        /// <Summary>
        /// This string appers when the object's name has been updated successfully.
        /// </Summary>
        public static string ObjectNameUpdatedString { get { return "Object name has been successfully updated."; } }
        
        /// <Summary>
        /// This string appers when the object's name has not been update.
        /// </Summary>
        public static string ObjectNameFailedString { get { return "Object name has not been successfully updated."; } }
        
        /// <Summary>
        /// This string appers when the object name already exit while changing the name of the existing object's.
        /// </Summary>
        public static string ObjectNameAlreadyString { get { return "Object name is already exist."; } }
        

        /// <Summary>
        /// This string appers in confirmation while synchronising the full site.
        /// </Summary>
        public static string SynchronisationOptionChoiceString { get { return "Synchronisation options then choice 1 synchronise full site or ignore unmapped objects during synchronisation, when a user selects ignore unmapped objects it will then request confirmation with the message saying.If ignore objects is selected only BACnet objects mapped will be available on the Server Engineering Tool, are you sure?"; } }

        /// <Summary>
        /// This string appers in confirmation while synchronising the full site.
        /// </Summary>
        public static string AreYouSureYouWantToContinueWithOutSynchronisingString { get { return "Do you want to continue without synchronising?"; } }

        /// <Summary>
        /// This string appers in the confirmation while devices are scanning and user try to test & find the scan time.
        /// </Summary>
        public static string PleaseSetTheUserNameAndPassword { get { return "Please set the username and password to check the test & and find scan time."; } }

        /// <Summary>
        /// This string appers in the confirmation while devices are scanning and thare is not any mapping open.
        /// </Summary>
        public static string ThereIsNoMappingOpen { get { return "There is no mapping open. Please open the mapping first."; } }

        /// <Summary>
        /// This string appers in the confirmation box while user clicks on the save mapping.
        /// </Summary>
        public static string AreYouSureSaveLocallyAndServerValidationString { get { return "Do you want to save the mapping locally and send the mapping to the server?"; } }

        /// <Summary>
        /// This string appers in the confirmation box while user clicks on the save mapping.
        /// </Summary>
        public static string AreYouSureSaveLocallyValidationString { get { return "Do you want save the mapping locally?"; } }

        /// <Summary>
        /// This string appers when the internet connection is not available.
        /// </Summary>
        public static string InternetConnectionNotAvailableString { get { return "Internet connection is not available. Please check your network."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while mapping has not been saved successfully.
        /// </Summary>
        public static string MappingNotSaveString { get { return "Mapping has not been saved successfully."; } }
        
        /// <Summary>
        /// This string appers in the BUDI tree control's while mapping has been saved successfully.
        /// </Summary>
        public static string MappingSaveString { get { return "Mapping has been saved successfully."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while user has been lost the internet connecion.
        /// </Summary>
        public static string PleaseCheckInternetString { get { return "Please check the internet connection!"; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while user has dragged more than one object.
        /// </Summary>
        public static string OnlyOneObjectDraggedLeafNodeString { get { return "Only one object can be dropped into the leaf node."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's on tempalte container.
        /// </Summary>
        public static string SorryYouCanNotDropTheObjectString { get { return "Sorry! You can not drop the object into the template, because the template container has been frozen."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while user has been drag device instead object.
        /// </Summary>
        public static string YouCanDragOnlyObjectString { get { return "You can drag only objects into the template."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while user has been drag device.
        /// </Summary>
        public static string YouCanNotDragObjectString { get { return "You can not drag the objects."; } }
        
        /// <Summary>
        /// This string appers in the BUDI tree control's while user has more then one object on composit master container.
        /// </Summary>
        public static string YouCanNotDragMoreThanOneObjectString { get { return "You can not drag more than one object in the composite master container."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while adding the object into the composit container.
        /// </Summary>
        public static string ObjectShouldBeSameDeviceString { get { return "Object should be from the same device."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while adding more than one object to the composit container.
        /// </Summary>
        public static string YouCannotAssignMultipleObjectsString { get { return "You cannot assign more than one object to this container. If you want to assign, you need to delete the existing object from this container."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while user has been try to drop multiple objects.
        /// </Summary>
        public static string YouCanDragOnlyOneObjectString { get { return "You can drag only single object."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while device has been updated in the server successfully.
        /// </Summary>
        public static string MelvobexDeviceHasBeenUpdatedSuccessfullyString { get { return "Melvobex device has been updated successfully."; } }
        
        /// <Summary>
        /// This string appers in the BUDI tree control's while device has been created in the server successfully.
        /// </Summary>
        public static string MelvobexDeviceHasBeenCreatedSuccessfullyString { get { return "Melvobex device has been created successfully."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while device has not been updated in the server successfully.
        /// </Summary>
        public static string MelvobexDeviceHasNotBeenUpdatedSuccessfullyString { get { return "Melvobex device has not been updated successfully."; } }
        
        /// <Summary>
        /// This string appers in the BUDI tree control's while device has not been created in the server successfully.
        /// </Summary>
        public static string MelvobexDeviceHasNotBeenCreatedSuccessfullyString { get { return "Melvobex device has not been created successfully."; } }

        /// <Summary>
        /// This string appers in the BUDI tree control's while user open the mapping of the site has made as inactive.
        /// </Summary>
        public static string SorryTheBelowObjectsInactiveStatusString { get { return "Sorry! the below object(s) are in inactive state and also being used in WEB"; } }
        
        /// <Summary>
        /// This string appers in the BUDI tree control's while object has been drag into the device.
        /// </Summary>
        public static string ObjectHasBeenAlreadyUsedString { get { return " Object has been already used."; } }

        ///<summary>
        ///This string is displayed to the user in Mivono window screen when the user tries to clear the BACnet tree.
        ///</summary>
        public static string AreYouSureYouWantToClearTheBACnetTreeString { get { return "This will only clear the device(s) from the BACnet tree. If you want to delete device(s) from BACnet tree, then please use the Delete option in the device context menu."; } }

        ///<summary>
        ///This string is displayed to the user in Mivono window screen if the user wants to clear the BACnet tree without any device in it.
        ///</summary>
        public static string BACnetTreeIsAlreadyEmptyString { get { return "BACnet tree is already empty."; } }

        ///<summary>
        ///This string is displayed to the user in Mivono window screen if the user does not freezes the template container before saving it.
        ///</summary>
        public static string TemplateCotnainerShouldBeFreezeString { get { return "Template container should be freeze."; } }
        
        ///<summary>
        ///This string asks the user to confirm stopping the existing scanning using the stop scanning button. 
        ///</summary>
        public static string AreYouSureYouWantToStopScanningBacnetDeviceString { get { return "Do you want to stop scanning the BACnet devices?"; } }
        
        ///<summary>
        ///This string asks the user to confirm starting the scanning using the start scanning button.
        ///</summary>
        public static string AreYouSureYouWantToStartScanningBacnetDeviceString { get { return "Do you want to start scanning the BACnet devices?"; } }
        
        ///<summary>
        ///This string displays the close site dilaog.
        ///</summary>
        public static string AreYouSureYouWantToCloseSiteString { get { return "Do you want to close the site?"; } }

        /// <Summary>
        /// This string displays the user message in the confirm box when the user tries to delete a device.
        /// </Summary>
        public static string AreYouSureYouWantToDeleteThisDeviceString { get { return "Do you want to delete this device?"; } }
        
        /// <Summary>
        /// This string displays the user message in the confirm box when the user tries to un-assign a device.
        /// </Summary>
        public static string AreYouSureYouWantToUnAssignThisDeviceString { get { return "Do you want to un-assign this device?"; } }

        /// <Summary>
        /// This string appers when the user changes the min and max value against the object value in Advance properties section.
        /// </Summary>
        public static string MinAndMaxNotSaveString { get { return "Min and Max value has not been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the min and max value saves successfully.
        /// </Summary>
        public static string MinAndMaxSaveString { get { return "Min and Max value has been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the Increment value against the object value in Advance properties section.
        /// </Summary>
        public static string IncrementNotSaveString { get { return "Increment value has not been saved successfully."; } }
        
        /// <Summary>
        /// This string appers when the user changes the Increment value saves successfully.
        /// </Summary>
        public static string IncrementSaveString { get { return "Increment value has been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the Decimal Place value against the object value in Advance properties section.
        /// </Summary>
        public static string DecimalPlaceNotSaveString { get { return "Decimal place has not been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the Read Only combobox value against the object value in Advance properties section.
        /// </Summary>
        public static string ReadOnlyNotSaveString { get { return "Read only has not been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the Read Only combobox value saves successfully.
        /// </Summary>
        public static string ReadOnlySaveString { get { return "Read only has been saved successfully."; } }

        ///<summary>
        ///This string displays when the updated object icon has not been saved successfully.
        ///</summary>
        public static string ObjectIconNotSaveString { get { return "Object icon has not been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the Aggregation Type, Aggregation Sequence Number, Delay Time and Comparision Operator against the object value in Aggregation Types section.
        /// </Summary>
        public static string AggregationSavedSuccessfully { get { return "Aggregation has been saved successfully."; } }

        /// <Summary>
        /// This string appers when the user changes the Decimal Place value against the object value in Advance properties section.
        /// </Summary>
        public static string DecimalSavedValue { get { return "Decimal value has been saved successfully."; } }
    }
}
