namespace engineeringTool.BusinessL
{
    /// <Summary>
    /// This static class is used to display the busy indicator meeage when the user perform any operation in the Mivono window screen. 
    /// Also, user can discard the busy indicator when the operation has been complelted in the Mivono window screen.
    /// </Summary>
    public static class BusyIndicatorMessageAndActionListeners
    {
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the object detail copying has been completed.
        /// </Summary>
        public static string CopyObjectDetailString { get { return "Copying the object detail..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the request has been sent to server.
        /// </Summary>
        public static string SendingToServerString { get { return "Sending to the server..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the device mapping json is saving/updating on server databse.
        /// </Summary>
        public static string UpdatingJsonInDatabaseString { get { return "Updating json in the database..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the mapping is saving locally.
        /// </Summary>
        public static string MappingIsSavingString { get { return "Mapping is saving..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the object has been added in the created container.
        /// </Summary>
        public static string AddingObjectsInCreatedContainerString { get { return "Adding the object(s) in created container..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the BACnet property checking process is in completed state.
        /// </Summary>
        public static string GettingBACnetPropertiesString { get { return "Getting the BACnet properties..."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the Trend property checking process is in completed state.
        /// </Summary>
        public static string GettingTrendPropertiesString { get { return "Getting the Trend properties..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the Internet connection checking process is in completed state.
        /// </Summary>
        public static string InternetConnectionCheckingString { get { return "Checking the internet connection..."; } }
        
        /// <Summary>
        /// This string appers on the Mivono screen when the Internet connection is not available.
        /// </Summary>
        public static string InternetConnectionString { get { return "Please check your internet connection."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the user is logging to the Mivono application.
        /// </Summary>
        public static string UserLoginInitiatedString { get { return "Login Initiated..."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the checking of login user' credentials.
        /// </Summary>
        public static string UserCredentialCheckingString { get { return "Checking the login credential..."; } }
        
        /// <Summary>
        /// This string appers on the Mivono screen when the user has been authenticated.
        /// </Summary>
        public static string UserAuthenticatedString { get { return "User authenticated."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the login user' token has been expired.
        /// </Summary>
        public static string UserTokenExpiredString { get { return "Please login again as your token has expired."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the login user authentication has been failed.
        /// </Summary>
        public static string UserAuthenticatedFailedString { get { return "UserId or password is incorrect."; } }
        
        /// <Summary>
        /// This string appers on the Mivono screen when the user has not checked any container.
        /// </Summary>
        public static string ContainerEmptySelectionString { get { return "Please check at least one container."; } }
        
        /// <Summary>
        /// This string appers on the Mivono screen when the user has not checked any device.
        /// </Summary>
        public static string DeviceEmptySelectionString { get { return "Please check at least one device."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the user has been checked multiple container paste/clear message.
        /// </Summary>
        public static string ContainerPasteClearSelectString { get { return "The container(s) have been successfully copied. Do you want to keep the contents of the clipboard for further use?"; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" for aggregation updation in mapping.
        /// </Summary>
        public static string AggregationChildItemConfirmationString { get { return "Do you want to update the aggregation on the child as well?"; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" if they try to delte aggreation type from the mapping.
        /// </Summary>
        public static string AggregationDeleteString { get { return "Deleting the aggregation type from the mapping..."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" for selected aggregation type deletation.
        /// </Summary>
        public static string AggregationDeleteConfirmationString { get { return "Do you want to delete the aggregation?"; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the message appears to the user" while getting the response from the server after sending the container request to the server.
        /// </Summary>
        public static string ContainerGettingFromServerString { get { return "Getting a response from the server..."; } }

        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" while the Mivono engieneering tool is trying to save the container in database.
        /// </Summary>
        public static string ContainerSavingContainerString { get { return "Saving the container in the datatbase..."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" while the Mivono engieneering tool is trying to update the container in database.
        /// </Summary>
        public static string ContainerUpdatingContainerString { get { return "Updating the container in the datatbase..."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" while the Mivono engieneering tool is trying to check the container in the mapping.
        /// </Summary>
        public static string ContainerCheckingContainerInMappingString { get { return "Checking the container in the mapping..."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" when container has been created successfully.
        /// </Summary>
        public static string ContainerCreatedString { get { return "Container has been created successfully."; } }
       
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" when container has been saved successfully.
        /// </Summary>
        public static string ContainerSaveString { get { return "Container has been saved successfully."; } }
        
        /// <Summary>
        /// Busy indicator string appers on the Mivono screen till the confimation message appears to the user" when container has not been saved successfully.
        /// </Summary>
        public static string ContainerNotSaveString { get { return "Container has not been saved successfully."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting a response from the database.
        /// </Summary>
        public static string ContainerGettingResponseFromDatabasString { get { return "Getting a response from the database..."; } }
        
        /// <Summary>
        /// This string appers when the container has been updated on the database.
        /// </Summary>
        public static string ContainerUpdatedString { get { return "Container has been updated successfully."; } }
        
        /// <Summary>
        /// This string appers when the container updation has been failed.
        /// </Summary>
        public static string ContainerNotUpdatedString { get { return "Container has not been updated successfully."; } }
        
        /// <Summary>
        /// This string appers when the container client is does not exsit.
        /// </Summary>
        public static string ContainerClientIdNotExistString { get { return "Container client id does not exist."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the container detail from server.
        /// </Summary>
        public static string GettingContainerDetailString { get { return "Getting the container detail from server..."; } }

        /// <Summary>
        /// This string appers when the user has not selected the parent container.
        /// </Summary>
        public static string SelectParentContainerString { get { return "Select the parent container"; } }

        /// <Summary>
        /// This string appers when the Mivono engineering tool has been not got the response from the Mivono server while try to get the container's data.
        /// </Summary>
        public static string NoResponseFromAPIString { get { return "No response from the server."; } }
        
        /// <Summary>
        /// This string appers when the container has been saved locally.
        /// </Summary>
        public static string ContainerSavedLocally { get { return " but container has been saved locally."; } }
        
        /// <Summary>
        /// This string appers when the container has been updated locally.
        /// </Summary>
        public static string ContainerUpdatedLocally { get { return " but container has been updated locally."; } }
        

        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the container from the Melvobex server.
        /// </Summary>
        public static string GettingContainerFromServerString { get { return "Getting the container from the server..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the container locally.
        /// </Summary>
        public static string GettingContainerFromLocalString { get { return "Getting the container locally..."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the container details.
        /// </Summary>
        public static string GettingContainerDetailFromDatabaseString { get { return "Getting the container details..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is adding the container in the opened device mapping.
        /// </Summary>
        public static string AddingContainerInDeviceMappingString { get { return "Adding the container in the device mapping..."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is adding the sub-category in the opened device mapping.
        /// </Summary>
        public static string AddingSubContainerInDeviceMappingString { get { return "Adding the sub-category in the device mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is adding the template in the opened device mapping.
        /// </Summary>
        public static string AddingTemplateContainerInDeviceMappingString { get { return "Adding the template in the device mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is adding the meter container in the device mapping.
        /// </Summary>
        public static string AddingMeterContainerInDeviceMappingString { get { return "Adding the meter container in the device mapping..."; } }

        /// <Summary>
        /// This string appers when the selected containers have been added in the targeted container on the opened mapping.
        /// </Summary>
        public static string SelectedContainerInDeviceMappingString { get { return "Selected containers have been added in the targeted container."; } }
        
        /// <Summary>
        /// This string appers when user has not selected any container.
        /// </Summary>
        public static string SelectAtLeastOneContainerString { get { return "Please select at least one container."; } }
        
        /// <Summary>
        /// This string appers when the container list is empty.
        /// </Summary>
        public static string SelectNoContainerString { get { return "No container available."; } }
        
        /// <Summary>
        /// This string appers when the selected containers have been added in the targeted device on the opened mapping.
        /// </Summary>
        public static string SelectedContainerInDeviceString { get { return "Selected containers have been added in the targeted device."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the container on the server.
        /// </Summary>
        public static string UpdatingContainerOnServerString { get { return "Updating the container details on the server..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the container on the local database.
        /// </Summary>
        public static string UpdatingContainerOnLocalString { get { return "Updating container details..."; } }
        
        /// <Summary>
        /// This string appers when the container name is already exist.
        /// </Summary>
        public static string ContainerNameAlreadyExistString { get { return "Container name already exists."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is copying the contianer and assigning in the target container.
        /// </Summary>
        public static string CopyContainerContainerMappingString { get { return "Assigning to the target container..."; } }
        
        /// <Summary>
        /// This string appers while the copied container is updating in the mapping.
        /// </Summary>
        public static string CopyContainerUpdatingInMappingString { get { return "Updating the container in tree..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the aggregation into the target child item.
        /// </Summary>
        public static string UpdateAggreationOnChildString { get { return "Updating aggregation on child..."; } }
        
        /// <Summary>
        /// This string appers while the aggregation has been updated successfully.
        /// </Summary>
        public static string UpdateAggreationSuccessString { get { return "Aggregation has been updated successfully."; } }
        
        /// <Summary>
        /// This string appers while the aggregation has not been updated successfully.
        /// </Summary>
        public static string UpdateAggreationFailedString { get { return "Aggregation has not been updated successfully."; } }
        
        /// <Summary>
        /// This string appers while the energy type is updating in the targeted object.
        /// </Summary>
        public static string UpdatingEnergyTypeObjectString { get { return "Updating the energy type on object(s)..."; } }

        /// <Summary>
        /// This string appers while the unit type is updated in the targeted object successfully.
        /// </Summary>
        public static string UnitTypeSuccessUpdateString { get { return "Unit type has been updated successfully."; } }
        
        /// <Summary>
        /// This string appers while the unit is updating in the targeted object.
        /// </Summary>
        public static string UpdatingUnitOnObjectsString { get { return "Updating the unit on object(s)..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the company/site list from the Melvobex server.
        /// </Summary>
        public static string GettingSiteFromServerString { get { return "Getting the site list from the server..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the company/site list from the database.
        /// </Summary>
        public static string GettingSiteFromDatabaseString { get { return "Getting the site list locally..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the command.
        /// </Summary>
        public static string PreparingCommandString { get { return "Preparing command..."; } }
        
        /// <Summary>
        /// This string appers while the device password is updating.
        /// </Summary>
        public static string UpdatingDevicePasswordString { get { return "Updating device password..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool prepares the URL request.
        /// </Summary>
        public static string PreparingCommandRequestString { get { return "BaseUrl-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool prepares the URL request for changing the password of the BUDI.
        /// </Summary>
        public static string PreparingCredentialCommandRequestString { get { return "ChangeCredential-Data -"; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool prepares the URL response.
        /// </Summary>
        public static string PreparingResponseString { get { return "BaseUrl-Response -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool prepares the URL response for changing the password of the BUDI.
        /// </Summary>
        public static string PreparingCredentailResponseString { get { return "ChangeCredential-Response -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is connecting to the BUDI device.
        /// </Summary>
        public static string ConnectingToDeviceString { get { return "Connecting to the device..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the details of the company.
        /// </Summary>
        public static string GetttingCompanyDetailString { get { return "Getting the company details..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the details of the site.
        /// </Summary>
        public static string GetttingSiteDetailString { get { return "Getting the site details..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the details of the units.
        /// </Summary>
        public static string GetttingUnitDetailString { get { return "Getting the units details..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the details of the user profile photo.
        /// </Summary>
        public static string GetttingProfilePhotoDetailString { get { return "Getting the user profile photo..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the details of the object icons.
        /// </Summary>
        public static string GetttingObjectIconDetailString { get { return "Getting the object icons..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the details of the compnay details from the server.
        /// </Summary>
        public static string GetttingCompanyDetailFromServerString { get { return "Getting the company details from the server..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is saving the Melvobex server url locally.
        /// </Summary>
        public static string SavingConfigurationUrlString { get { return "Saving the Melvobex server url locally..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is performing any operation when the devices are scanning.
        /// </Summary>
        public static string ScanningIsInprogressString { get { return "Scanning is in progress."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for resettng the BUDI device.
        /// </Summary>
        public static string ResetDeviceDataString { get { return "Reset-device-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for resettng the BUDI device.
        /// </Summary>
        public static string ResetDeviceDataResponseString { get { return "Reset-device-Response-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the Melvobex device details.
        /// </Summary>
        public static string UpdatingMelvobexDeviceDetailString { get { return "Updating the Melvobex device details..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for starting the BUDI device services.
        /// </Summary>
        public static string PreparingServiceStartDataRequestString { get { return "Service-Start-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for starting the BUDI device services.
        /// </Summary>
        public static string PreparingServiceStartDataResponseString { get { return "Service-Start-Response -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for stoping the BUDI device services.
        /// </Summary>
        public static string PreparingServiceStopDataRequestString { get { return "Service-Stop-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for stoping the BUDI device services.
        /// </Summary>
        public static string PreparingServiceStopDataResponseString { get { return "Service-Stop-Response -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the device list.
        /// </Summary>
        public static string GettingDeviceListString { get { return "Getting the device list..."; } }
      
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for getting the BUDI device list.
        /// </Summary>
        public static string PreparingGetInfoRequestString { get { return "Getinfo-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for getting the BUDI device list.
        /// </Summary>
        public static string PreparingGetInfoResponseString { get { return "Getinfo-Response -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for login into the device.
        /// </Summary>
        public static string PreparingLoginRequestString { get { return "Login-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for login into the device.
        /// </Summary>
        public static string PreparingLoginResponseString { get { return "Login-Response -"; } }
      
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for login as a master login with the device.
        /// </Summary>
        public static string PreparingMasterLoginRequestString { get { return "Master-Login-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for login as a master login with the device.
        /// </Summary>
        public static string PreparingMasterLoginResponseString { get { return "Master-Login-Response -"; } }
         
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for resting the device.
        /// </Summary>
        public static string PreparingResetDeviceDataRequestString { get { return "Reset-Device-Data -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for resting the device.
        /// </Summary>
        public static string PreparingResetDeviceDataResponseString { get { return "Reset-Device-Response -"; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL request for storing the login credentails.
        /// </Summary>
        public static string PreparingSetCredentialDataRequestString { get { return "Credential-Data -"; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the URL response for storing the login credentails.
        /// </Summary>
        public static string PreparingSetCredentialDataResponseString { get { return "Reset-Device-Response -"; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the device mapping locally.
        /// </Summary>
        public static string GettingLocalMappingString { get { return "Getting the mapping locally..."; } }
        
        /// <Summary>
        /// This string appers when the device' scan time has been updated successfully.
        /// </Summary>
        public static string ScanTimeUpdatedSuccessfullyInDeviceString { get { return "Scan time has been successfully updated in the device."; } }
        
        /// <Summary>
        /// This string appers when the device' scan time has not been updated successfully.
        /// </Summary>
        public static string ScanTimeNotUpdatedSuccessfullyInDeviceString { get { return "Scan time has not been successfully updated in the device."; } }
        
        /// <Summary>
        /// This string appers when the device' scan time operation has been cancelled.
        /// </Summary>
        public static string TestFindScanTimeProccessConcelledString { get { return "Test & find scan time process cancelled."; } }
        
        /// <Summary>
        /// This string appers when the Mivono engineering tool is scanning the object and controllers.
        /// </Summary>
        public static string ScanningControllerObjectString { get { return "Scanning controller(s) and object(s)..."; } }

        /// <Summary>
        /// This string appers when the Mivono engineering tool is adding the object in the mapping.
        /// </Summary>
        public static string AddingObjectInMappingString { get { return "Adding the object(s) in the mapping..."; } }
        
        /// <Summary>
        /// This string appers when the Mivono engineering tool is updating the count in the BACnet device object.
        /// </Summary>
        public static string UpdateObjectCountBacnetObjectString { get { return "Updating the count in the BACnet object(s)..."; } }
        
        /// <Summary>
        /// This string appers when the Mivono engineering tool is getting the properties of the object.
        /// </Summary>
        public static string GettingPropertiesOfObjectsString { get { return "Getting the properties of object(s)..."; } }

        /// <Summary>
        /// This string appers when the Mivono engineering tool is checking the object in the contianer.
        /// </Summary>
        public static string CheckingObjectInContainerString { get { return "Checking the object(s) in the container(s)..."; } }
        
        /// <Summary>
        /// This string appers when the Mivono engineering tool is creating the container and adding the object in the container.
        /// </Summary>
        public static string CreatingContainerAddingObjectString { get { return "Creating the container and adding the object(s)..."; } }

        /// <Summary>
        /// This string appers when the Mivono engineering tool is checking the device in the device template.
        /// </Summary>
        public static string CheckingDeviceTemplateString { get { return "Checking the device(s) in the template..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is preparing the Melvobex device mapping in the tree.
        /// </Summary>
        public static string MelvobexDeviceMappingTreeIsUpdatingString { get { return "Melvobex device mapping tree is updating..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the Melvobex device list from the local database.
        /// </Summary>
        public static string GettingMelvobexDeviceFromDatabaseString { get { return "Getting Melvobex device list locally..."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the Melvobex device in the opened mapping.
        /// </Summary>
        public static string UpdateMelvobexDeviceOpenedMappingString { get { return "Updating Melvobex device in the opened mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is saving the device in the local database.
        /// </Summary>
        public static string SavingMelvobexDeviceInDatabaseString { get { return "Saving device locally..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the device in the local database.
        /// </Summary>
        public static string UpdateMelvobexDeviceInDatabaseString { get { return "Updating device locally..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is checking the Melvobex device in the opened mapping.
        /// </Summary>
        public static string CheckingMelvobexDeviceInOpenedMappingString { get { return "Checking device in the opened mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is checking the BACnet object in Melvobex device.
        /// </Summary>
        public static string CheckingBACnetObjectInMelvobexDeviceString { get { return "Checking BACnet object(s) in Melvobex device..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is getting the mapping from the server.
        /// </Summary>
        public static string GettingMappingFromServerString { get { return "Getting the mapping from the server..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is cleanning the previous data.
        /// </Summary>
        public static string CleaningPreviousDataString { get { return "Previous data is cleaning..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool are putting the BACnet device in the tree.
        /// </Summary>
        public static string BACnetItemIsDesigningInTreeString { get { return "BACnet items is designing in the tree..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is saving the device mapping in the database.
        /// </Summary>
        public static string MelvobexDeviceMappingIsSavingInDatabaseString { get { return "Device mapping is saving in the database..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is designing the BUDI device in the tree control.
        /// </Summary>
        public static string DeviceMappingIsDesigningInTreeString { get { return "Device mapping is designing in the tree..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is designing the Melvobex device in the tree control.
        /// </Summary>
        public static string MelvobexDeviceMappingIsDesigningInTreeString { get { return "Melvobex device mapping is designing in the tree..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is designing the Mivono device in the tree control.
        /// </Summary>
        public static string MivonoDeviceMappingIsDesigningInTreeString { get { return "Mivono device mapping is designing in the tree..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the count in the BACnet objects.
        /// </Summary>
        public static string UpdatingCountInBACnetObjectString { get { return "Updating count in the BACnet object(s)..."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is open the mapping locally.
        /// </Summary>
        public static string DataOpenFromLocalString { get { return "Data open from local..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is deleting the device from the mapping.
        /// </Summary>
        public static string DeletingDeviceFromMappingString { get { return "Deleting device from the mapping..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is updating the count in the BACnet objects.
        /// </Summary>
        public static string UpdatingCountInBACnetObejctsString { get { return "Updating count in the BACnet object(s)..."; } }

        /// <Summary>
        /// This string appers while the Mivono engineering tool is deleting the container from the mapping.
        /// </Summary>
        public static string DeletingCantainerFromMappingString { get { return "Deleting container from the mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is deleting the object from the mapping.
        /// </Summary>
        public static string DeletingObjectFromMappingString { get { return "Deleting object from the mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is deleting the enrgy type the mapping.
        /// </Summary>
        public static string DeletingEnergyTypeFromMappingString { get { return "Deleting energy type from the mapping..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is deleting the unit type from the mapping.
        /// </Summary>
        public static string DeletingUnitTypeFromMappingString { get { return "Deleting unit type from the mapping..."; } }
       
        /// <Summary>
        /// This string appers while the Mivono engineering tool is saving the template container.
        /// </Summary>
        public static string SavingTemplateContainerString { get { return "Template container is saving..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is create the json.
        /// </Summary>
        public static string CreatingJsonString { get { return "Creating json..."; } }
      
        /// <Summary>
        /// This string appers while the Mivono engineering tool is scanning the BACnet objects.
        /// </Summary>
        public static string ScanningBACnetObjectString { get { return "Scaning BACnet object's..."; } }
        
        /// <Summary>
        /// This string appers while the Mivono engineering tool is adding the object in the mapping.
        /// </Summary>
        public static string ObjectAddInMapping { get { return "Adding object in the mapping..."; } }

        /// <Summary>
        /// This is heading appears in the main mivono window.
        /// </Summary>
        public static string MivonoCategoryView { get { return "Mivono : Category View"; } }

        /// <Summary>
        /// This is heading appears in the main mivono window.
        /// </Summary>
        public static string MivonoGroupView { get { return "Mivono : Group View"; } }

        /// <Summary>
        /// This string appears in busy indicator for searching the device in the mapping.
        /// </Summary>
        public static string CheckingDeviceMappingString { get { return "Checking device in the mapping..."; } }
    }
}
