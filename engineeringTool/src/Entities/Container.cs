/*
 * Defines the container data used to list, save, update and delete containers. Responses arrive as
 * ContainerRootObject, which holds a header, the owning company and a list of Container entries,
 * or as ModifyContainerRootObject, which holds a single Container and its site list. Requests are
 * built as ContainerSaveRootObject, ContainerUpdateRootObject or ContainerDeleteRootObject, each
 * led by a ContainerRequestHeader. Container derives from BaseHandler so that its isSelected flag
 * can report changes, while its other properties are plain. Sites appears in both requests and
 * responses and carries only an id.
 */
using engineeringTool.BusinessL;
using engineeringTool.Models;
using System;
using System.Collections.Generic;

namespace engineeringTool.Entities
{
    public class ContainerError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }

    public class ContainerResponseHeader
    {
        /// <summary>
        /// Starting the header strings as empty instead of null lets callers read or compare them
        /// before a response fills the header; error is left null.
        /// </summary>
        public ContainerResponseHeader()
        {
            requestId = string.Empty;
            resonseId = string.Empty;
            status = string.Empty;
            message = string.Empty;
        }
        public string requestId { get; set; }
        public string resonseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public ContainerError error { get; set; }
    }

    public class ContainerCompany
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class ContainerParentIdName
    {
        public ContainerParentIdName()
        {
            id = "";
            name = "";
        }
        public string id { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// A container as listed for a company; it can carry its parent's id and name, template
    /// references and a list of Aggregations rules.
    /// </summary>
    public class Container : BaseHandler
    {
        private bool _isSelected;
        /// <summary>
        /// Setting isSelected here goes through the notifying setter, so construction itself calls
        /// NotifyPropertyChanged once; parentIdName, aggregations and the other reference
        /// properties start null.
        /// </summary>
        public Container()
        {
            containerClientId = "";
            isSelected = false;
        }
        public string id { get; set; }
        public string containerId { get; set; }
        public string containerClientId { get; set; }
        public string templateClientId { get; set; }
        public string templateId { get; set; }
        public string companyId { get; set; }
        public string name { get; set; }
        public ContainerParentIdName parentIdName { get; set; }
        public bool isActive { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string categoryType { get; set; }
        public string containerType { get; set; }
        /// <summary>
        /// createdAt and updatedAt are typed Object, so they hold whatever value the filling code
        /// supplies and need a type check before use.
        /// </summary>
        public Object createdAt { get; set; }
        public Object updatedAt { get; set; }
        /// <summary>
        /// Only isSelected has a backing field and a notifying setter; no other Container setter
        /// calls NotifyPropertyChanged.
        /// </summary>
        public bool isSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("isSelected");
            }
        }
        public bool isOnlineCreated { get; set; }
        public List<Aggregations> aggregations { get; set; }
        public bool isVisible { get; set; }
    }
    public class ContainerRootObject
    {
        public ContainerResponseHeader responseHeader { get; set; }
        public ContainerCompany company { get; set; }
        public List<Container> containers { get; set; }
        /// <summary>
        /// totalCount is a string here, so a count must be parsed before numeric comparison.
        /// </summary>
        public string totalCount { get; set; }
    }

    public class ModifyContainerRootObject
    {
        public ContainerResponseHeader responseHeader { get; set; }
        public ContainerCompany company { get; set; }
        /// <summary>
        /// Unlike ContainerRootObject, containers here is a single Container, not a list, and site
        /// lists the sites tied to it.
        /// </summary>
        public Container containers { get; set; }
        public List<Sites> site { get; set; }
        public string totalCount { get; set; }
    }

    public class ContainerRequestHeader
    {
        public string requestId { get; set; }
    }
    public class ContainerSaveRootObject
    {
        public ContainerRequestHeader requestHeader { get; set; }
        public string companyId { get; set; }
        public string userId { get; set; }
        public string parentContainerId { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string containerClientId { get; set; }
        public string templateId { get; set; }
        public string templateClientId { get; set; }
        public string containerType { get; set; }
        /// <summary>
        /// status is an int on the save request; ContainerUpdateRootObject has no such field.
        /// </summary>
        public int status { get; set; }
        public List<Sites> sites { get; set; }
    }
    /// <summary>
    /// Matches the save request but adds the id of the container being updated and has no status.
    /// </summary>
    public class ContainerUpdateRootObject
    {
        public ContainerRequestHeader requestHeader { get; set; }
        public string id { get; set; }
        public string companyId { get; set; }
        public string userId { get; set; }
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

    public class TemplateRequestHeader
    {
        public string requestId { get; set; }
    }
    public class TemplateIds
    {
        public string templateId { get; set; }
    }
    /// <summary>
    /// Pairs a request header with a list of template ids, each wrapped in its own TemplateIds
    /// object.
    /// </summary>
    public class TemplateRootObjects
    {
        public TemplateRequestHeader requestHeader { get; set; }
        public List<TemplateIds> templates { get; set; }
    }

    /// <summary>
    /// Deletion carries only the request header and the container id.
    /// </summary>
    public class ContainerDeleteRootObject
    {
        public ContainerRequestHeader requestHeader { get; set; }
        public string id { get; set; }
    }

    public class Sites
    {
        public string id { get; set; }
    }
}
