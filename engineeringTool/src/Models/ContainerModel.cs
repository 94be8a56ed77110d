/*
 * Groups the request and response shapes for containers and their template objects as nested
 * classes of ContainerModel. Request types carry a RequestHeader and reply types a ResponseHeader.
 * Inheritance links several of them: Container extends TemplateObjectModel, so every container can
 * hold templateObjects, and TemplateContainer adds status and sites. A save request grows step by
 * step through ContainerUpdate, ContainerSaveUpdate and ContainerSaveRootObject. Aggregation lists
 * here use Entities.Aggregations, not Models.Aggregation.
 */
using engineeringTool.Entities;
using System;
using System.Collections.Generic;

namespace engineeringTool.Models
{
   /// <summary>
   /// The outer class only scopes the nested types, which are reached from outside as
   /// ContainerModel.Container and so on.
   /// </summary>
   public class ContainerModel
    {
        /// <summary>
        /// List reply; totalCount is a string here, unlike the int in
        /// ModifiedContainerResponseObject.
        /// </summary>
        public class ContainerResponseObject
        {
            public ResponseHeader responseHeader { get; set; }
            public Company company { get; set; }
            public List<Container> containers { get; set; }
            public string totalCount { get; set; }
        }

        /// <summary>
        /// Inherits templateObjects from TemplateObjectModel, which is declared further down; C#
        /// allows a base type to appear later in the file.
        /// </summary>
        public class Container : TemplateObjectModel
        {
            public string id { get; set; }
            public string containerId { get; set; }
            public string containerClientId { get; set; }
            public string templateClientId { get; set; }
            public string templateId { get; set; }
            public string companyId { get; set; }
            public string name { get; set; }
            /// <summary>
            /// Gives the parent's id and name together; ParentIdName's constructor starts both as
            /// empty strings.
            /// </summary>
            public ParentIdName parentIdName { get; set; }
            public bool isActive { get; set; }
            public string description { get; set; }
            public string comment { get; set; }
            public string categoryType { get; set; }
            public string containerType { get; set; }
            /// <summary>
            /// Typed as object, so these hold whatever the deserializer produces, and reading them
            /// as numbers or dates needs a cast or conversion.
            /// </summary>
            public Object createdAt { get; set; }
            public Object updatedAt { get; set; }
            /// <summary>
            /// Aggregations comes from engineeringTool.Entities, imported by the using directive
            /// above.
            /// </summary>
            public List<Aggregations> aggregations { get; set; }
            public bool isOnlineCreated { get; set; }
            public bool isVisible { get; set; }
            public bool isSelected { get; set; }
        }

        /// <summary>
        /// Shares its name with engineeringTool.Models.TemplateContainer. Inside ContainerModel
        /// this nested type hides that one; elsewhere the namespace-level type is meant unless the
        /// name is qualified.
        /// </summary>
        public class TemplateContainer : Container
        {
            public int status { get; set; }
            public List<Sites> sites { get; set; }
        }

        /// <summary>
        /// Reports changes for one site in three lists: deleted containers by id only, and modified
        /// and new containers in full.
        /// </summary>
        public class ModifiedContainerResponseObject
        {
            public ResponseHeader responseHeader { get; set; }
            public Sites site { get; set; }
            public List<DeletedContainer> deletedContainers { get; set; }
            public List<Container> modifiedContainers { get; set; }
            public List<Container> newContainers { get; set; }
            public int totalCount { get; set; }
        }

       

        public class TemplateId
        {
            public string templateId { get; set; }
        }
        /// <summary>
        /// Carries a RequestHeader and a list of template ids, so despite its name it is shaped as
        /// a request.
        /// </summary>
        public class TemplateContainerObjectsResponseObject
        {
            public RequestHeader requestHeader { get; set; }
            public List<TemplateId> templates { get; set; }
        }

        
        /// <summary>
        /// Reply with template objects and containers side by side; containers uses the nested
        /// TemplateContainer, which carries status and sites.
        /// </summary>
        public class TemplateObjectResponseObject
        {
            public ResponseHeader responseHeader { get; set; }
            public List<TemplateMelvobexObject> melvobexObjects { get; set; }
            public List<TemplateContainer> containers { get; set; }
        }

        public class TemplateObjectModel
        {
           
            public List<TemplateMelvobexObject> templateObjects { get; set; }
        }

        /// <summary>
        /// containerId and containerClientId are lists, so one object can reference several
        /// containers.
        /// </summary>
        public class TemplateMelvobexObject
        {
            public string id { get; set; }
            public string  deviceId { get; set; }
            public string bacnetDeviceClientId { get; set; }
            public List<string> containerId { get; set; }
            public List<string> containerClientId { get; set; }
            public string objectGroupId { get; set; }
            public string bacnetObjectClientId { get; set; }
            public string templateClientId { get; set; }
            public string melvobexObjectClientId { get; set; }
            public string siteId { get; set; }
            public string objectName { get; set; }
            public string objectModifiedName { get; set; }
            public int instanceNumber { get; set; }

            public string objectControllerType { get; set; }
            public string objectType { get; set; }
            public List<Entities.Aggregations> aggregations { get; set; }
            public int status { get; set; }
            public ObjectUnit objectUnit { get; set; }
            public EnergyUnitRateConversion energyUnitRateConversion { get; set; }
        }

        /// <summary>
        /// Full save request. Through the chain ContainerUpdate, then ContainerSaveUpdate, then
        /// this class, it gathers id, parent, name and description; then company, user, client and
        /// template ids; then header, status and sites.
        /// </summary>
        public class ContainerSaveRootObject : ContainerSaveUpdate
        {
            public RequestHeader requestHeader { get; set; }
            public int status { get; set; }
            public List<Sites> sites { get; set; }
        }

        /// <summary>
        /// Smaller update request: a header plus the four ContainerUpdate fields.
        /// </summary>
        public class ContainerUpdateRootObject : ContainerUpdate
        {
            public RequestHeader requestHeader { get; set; }
        }

        public class ContainerUpdate
        {
            public string id { get; set; }
            public string parentContainerId { get; set; }
            public string name { get; set; }
            public string description { get; set; }
        }

        /// <summary>
        /// Flat update request with the same fields as ContainerSaveRootObject except status. It
        /// uses no inheritance, so neither type converts to the other.
        /// </summary>
        public class UpdateContainerRootObject
        {
            public RequestHeader requestHeader { get; set; }
            public string id { get; set; }
            public string companyId { get; set; }
            public string  userId { get; set; }
            public string parentContainerId { get; set; }
            public string name { get; set; }
            public string description { get; set; }
            public string comment { get; set; }
            public string containerClientId { get; set; }
            public string templateId { get; set; }
            public string templateClientId { get; set; }
            public string containerType { get; set; }
            public List<Sites> sites { get; set; }
        }
        public class ContainerSaveUpdate: ContainerUpdate
        {
            public string companyId { get; set; }
            public string userId { get; set; }
            public string comment { get; set; }
            public string containerClientId { get; set; }
            public string templateId { get; set; }
            public string templateClientId { get; set; }
            public string containerType { get; set; }
        }

        /// <summary>
        /// Reply to a save: an id plus assignedContainername.
        /// </summary>
        public class ContainerResponseRootObject
        {
            public ResponseHeader responseHeader { get; set; }
            public string id { get; set; }
            public string assignedContainername { get; set; }
        }

        /// <summary>
        /// Detail reply: containers holds a single Container, not a list, while site holds a list
        /// of Sites.
        /// </summary>
        public class ContainerDetailRootObject
        {
            public ResponseHeader responseHeader { get; set; }
            public Company company { get; set; }
            public Container containers { get; set; }
            public List<Sites> site { get; set; }
            public string totalCount { get; set; }

        }

        /// <summary>
        /// Delete reply; like the request below, it carries only the container id beside its
        /// header.
        /// </summary>
        public class ContainerDeleteResponseObject
        {
            public ResponseHeader responseHeader { get; set; }
            public string id { get; set; }
        }

        public class ContainerDeleteRootObject
        {
            public RequestHeader requestHeader { get; set; }
            public string id { get; set; }
        }
        public class ContainerAggregationRootObject
        {
            public ResponseHeader responseHeader { get; set; }
            public string id { get; set; }
            public List<ContainerAggregation> aggregations { get; set; }
        }

        /// <summary>
        /// Named aggregation set: name comes from AggregationDefaultProperties, isDefault is a
        /// flag, and aggregations holds the entries.
        /// </summary>
        public class ContainerAggregation: AggregationDefaultProperties
        {
            public bool isDefault { get; set; }
            public List<Entities.Aggregations> aggregations { get; set; } 
        }
        public class AggregationDefaultProperties
        {
            public string name { get; set; }
        }
    }
}
