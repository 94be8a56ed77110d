/*
 * Turns Newtonsoft JSON into WPF TreeViewItem nodes for display. The two Json2Tree overloads call
 * each other recursively, turning arrays and objects into branch nodes. GetChild turns each scalar
 * property into a leaf whose header shows the key and the value in quotes.
 */
namespace engineeringTool.BusinessL
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using Newtonsoft.Json.Linq;
    //Parse Json to TreeView
    class JsonTreeView
    {
        /// <summary>
        /// Every element of root must be a JObject, because any other token makes the cast throw
        /// InvalidCastException. Element nodes get no header. A nested array found here is handed
        /// back to this overload, so its elements are unlabelled too, unlike the key[i] labels that
        /// the object overload gives.
        /// </summary>
        public static TreeViewItem Json2Tree(JArray root, string rootName = "", string nodeName = "")
        {

            TreeViewItem rootNode = new TreeViewItem { Header = rootName };
            foreach (JToken childA in root)
            {
                TreeViewItem childNode = new TreeViewItem();
                foreach (KeyValuePair<string, JToken> item in (JObject)childA)
                {
                    switch (item.Value.Type)//Parse child elements recursively
                    {
                        case JTokenType.Object:
                            childNode.Items.Add(Json2Tree((JObject)item.Value, item.Key));
                            break;
                        case JTokenType.Array:
                            childNode.Items.Add(Json2Tree((JArray)item.Value, item.Key));
                            break;
                        default:
                            childNode.Items.Add(GetChild(item));
                            break;
                    }
                }
                rootNode.Items.Add(childNode);
            }
            return rootNode;
        }

        public static TreeViewItem Json2Tree(JObject root, string text = "")
        {
            TreeViewItem node = new TreeViewItem { Header = text };
            foreach (KeyValuePair<string, JToken> item in root)
            {
                switch (item.Value.Type)//Parse child elements recursively
                {
                    case JTokenType.Object:
                        node.Items.Add(Json2Tree((JObject)item.Value, item.Key));
                        break;
                    case JTokenType.Array:
                        // Counts elements to label them: a key tags holding two objects gives
                        // tags[0] and tags[1]. Each element must be a JObject. For an empty array,
                        // i stays 0, and a plain string tags[ ] is added in place of a
                        // TreeViewItem.
                        int i = 0;
                        foreach (JToken childA in (JArray)item.Value)
                        {
                            node.Items.Add(Json2Tree((JObject)childA, string.Format("{0}[{1}]", item.Key, i++)));
                        }
                        if (i == 0) node.Items.Add(string.Format("{0}[ ]", item.Key));
                        break;
                    default:
                        node.Items.Add(GetChild(item));
                        break;
                }
            }
            return node;
        }
        private static TreeViewItem GetChild(KeyValuePair<string, JToken> token)
        {
            // A JSON null and an empty string both give an empty ToString, so both display as
            // null. Numbers are quoted as well, so 5 shows as "5".
            string vl = token.Value.ToString();
            string value = string.IsNullOrEmpty(vl) ? "null" : vl;
            TreeViewItem childNode = new TreeViewItem();
            childNode.Header = (" \"" + token.Key + "\" : \"" + value + "\"");
            return childNode;
        }
    }
}
