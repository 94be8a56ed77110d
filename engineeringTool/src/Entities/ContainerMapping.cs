/*
 * Holds two small response shapes: CommanObjectResponseRoot, a header with a nested error plus a
 * returned id, and ContainerResponseRootObject, which reuses ContainerResponseHeader from the
 * container types and adds an assigned container name and an untyped list of subcontainers.
 */
using System;
using System.Collections.Generic;

namespace engineeringTool.Entities
{
    public class CommanObjectError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }
    public class CommanObjectResponse
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public CommanObjectError error { get; set; }
    }

    public class CommanObjectResponseRoot
    {
        public CommanObjectResponse responseHeader { get; set; }
        public string id { get; set; }
    }
    public class ContainerResponseRootObject
    {
        public ContainerResponseHeader responseHeader { get; set; }
        public string id { get; set; }
        public string assignedContainername { get; set; }
        public List<Object> subcontainers { get; set; }
    }
}
