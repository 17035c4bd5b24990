/*
 * Asks the server for the URLs of a batch of objects in one call. GetURLs stores the request list,
 * calls RestCall and returns the list of results. SaveRequest writes one item element per request
 * with object type and UID attributes, and LoadResponse turns each item element of the response
 * into a ResponseItem with type, UID and the URL as text. RequestItem converts object types to and
 * from their wire strings, and ResponseItem adds the URL to it.
 */
using System;
using System.Collections.Generic;

namespace ZalvaRo
{
    public class NGRestGetURL : NGRest
    {
        protected const string ActionEcho = "geturl";
        protected const string NodeItem = "item";
        protected const string NodeObjectUID = "objectuid";
        protected const string NodeObjectType = "objecttype";

        public class RequestItem
        {
            public enum ObjectTypes { Undefined, Topic, Page, Picture, Download, Product }

            private const string ObjectTypePage = "page";
            private const string ObjectTypeTopic = "topic";
            private const string ObjectTypePicture = "picture";
            private const string ObjectTypeDownload = "download";
            private const string ObjectTypeProduct = "product";

            public ObjectTypes ObjectType { get; set; }
            public String ObjectUID { get; set; }

            public RequestItem()
            {
                ObjectType = ObjectTypes.Undefined;
                ObjectUID = "";
            }

            /// <summary>
            /// Undefined, or any value without a case, becomes an empty string, so such an item
            /// goes out with an empty objecttype attribute.
            /// </summary>
            public static string ObjectTypeToString(ObjectTypes objectType)
            {
                switch (objectType)
                {
                    case ObjectTypes.Page:
                        return ObjectTypePage;

                    case ObjectTypes.Topic:
                        return ObjectTypeTopic;

                    case ObjectTypes.Picture:
                        return ObjectTypePicture;

                    case ObjectTypes.Download:
                        return ObjectTypeDownload;

                    case ObjectTypes.Product:
                        return ObjectTypeProduct;


                    default:
                        return "";
                }
            }

            /// <summary>
            /// Matches exactly and case-sensitively against the same strings used above, so every
            /// defined type round-trips; anything else, including an attribute that is missing and
            /// so read as empty, gives Undefined.
            /// </summary>
            public static ObjectTypes StringToObjectType(string value)
            {
                if (value == ObjectTypePage) return ObjectTypes.Page;
                if (value == ObjectTypeTopic) return ObjectTypes.Topic;
                if (value == ObjectTypePicture) return ObjectTypes.Picture;
                if (value == ObjectTypeDownload) return ObjectTypes.Download;
                if (value == ObjectTypeProduct) return ObjectTypes.Product;

                return ObjectTypes.Undefined;
            }
        }

        public class ResponseItem : RequestItem
        {
            public String Url { get; set; }
            public ResponseItem()
            {
                Url = "";
            }
        }

        List<RequestItem> requestItems;
        List<ResponseItem> responseItems;

        protected override Boolean SaveRequest()
        {
            foreach (RequestItem requestItem in requestItems)
            {
                System.Xml.XmlElement itemNode;

                // One item element per request, in list order; an empty list sends a request with
                // no items.
                itemNode = AddElement(RequestDocument.DocumentElement, NodeItem);
                AddAttribute(itemNode, NodeObjectType, RequestItem.ObjectTypeToString(requestItem.ObjectType));
                AddAttribute(itemNode, NodeObjectUID, requestItem.ObjectUID);
            }

            return true;
        }

        protected override void LoadResponse()
        {
            // A fresh list per response, so results of an earlier call are not mixed in; root
            // children other than item are ignored.
            responseItems = new List<ResponseItem>();

            foreach (System.Xml.XmlElement urlsNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (urlsNode.Name == NodeItem)
                {
                    ResponseItem responseItem = new ResponseItem();
                    // Each result carries its own type and UID, so callers can match it to a
                    // request without relying on order.
                    responseItem.ObjectType = RequestItem.StringToObjectType(urlsNode.GetAttribute(NodeObjectType));
                    responseItem.ObjectUID = urlsNode.GetAttribute(NodeObjectUID);
                    responseItem.Url = urlsNode.InnerText;

                    responseItems.Add(responseItem);
                }
            }
        }

        protected override string GetAction()
        {
            return ActionEcho;
        }


        public List<ResponseItem> GetURLs(List<RequestItem> items)
        {
            requestItems = items;
            RestCall();

            return responseItems;
        }
    }
}
