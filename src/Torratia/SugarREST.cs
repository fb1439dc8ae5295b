/*
 * Calls a CRM REST endpoint and turns its JSON replies into the generated result types. Each
 * public method builds a JObject of arguments in a private helper and hands it, with a server
 * method name, to GetResponse, which posts it and parses the reply; the caller's method then
 * converts that reply with ToObject. No state is kept between calls: every request creates its own
 * RestClient from the current Url, and an unsuccessful HTTP result is raised as an HttpException.
 */
using System;
using Newtonsoft.Json.Linq;
using RestSharp;
using System.Web;
namespace Torratia
{
    using cz.crmserver;

    public static class SugarREST
    {
        static readonly string _relativeUrl = "/service/v4_1/rest.php";

        /// <summary>
        /// Read on every access, so a changed SugarUrl setting applies to the next request; a base
        /// ending in "/" would give a double slash before service.
        /// </summary>
        public static String Url
        {
            get { return Properties.Settings.Default.SugarUrl + _relativeUrl; }
        }

        public static new_set_entry_result SetNoteAttachment(String session, new_note_attachment note)
        {
            var methodParams = GetAttachmentParams(session, note);
            var response = GetResponse("set_note_attachment", methodParams);
            return response.ToObject<new_set_entry_result>();
        }

        /// <summary>
        /// Uses the same helper as SetNoteAttachment, so both requests have the same argument shape
        /// and differ only in the method name.
        /// </summary>
        public static new_set_entry_result SetDocumentRevision(String session, document_revision document)
        {
            var methodParams = GetAttachmentParams(session, document);
            var response = GetResponse("set_document_revision", methodParams);
            return response.ToObject<new_set_entry_result>();
        }

        /// <summary>
        /// delete arrives as an int and is sent as a JSON boolean: 0 gives false, any other value,
        /// such as 1 or -1, gives true.
        /// </summary>
        public static new_set_relationship_list_result SetRelationship(
            String session,
            String moduleName,
            String moduleId,
            String linkFieldName,
            String[] relatedIdArray,
            name_value[] nameValueArray,
            int delete)
        {
            var methodParams = GetSetRelationsipParams(session, moduleName, moduleId, linkFieldName, relatedIdArray, nameValueArray, delete);
            var response = GetResponse("set_relationship", methodParams);
            return response.ToObject<new_set_relationship_list_result>();
        }

        static JObject GetAttachmentParams(String session, Object attachment)
        {
            return new JObject { { "session", session }, { "note", JObject.FromObject(attachment) } };
        }

        static JObject GetSetRelationsipParams(
            String session,
            String moduleName,
            String moduleId,
            String linkFieldName,
            Object relatedIdArray,
            Object nameValueArray,
            int delete)
        {
            // Null arrays are written as JSON null values rather than left out, so every key is
            // present in each request.
            return new JObject 
            {
                { "session", session },
                { "module_name", moduleName },
                { "module_id", moduleId },
                { "link_field_name", linkFieldName },
                { "related_ids", relatedIdArray == null ? null : JArray.FromObject(relatedIdArray) },
                { "name_value_list", nameValueArray == null ? null : JArray.FromObject(nameValueArray) },
                { "delete", Convert.ToBoolean(delete) }
            };
        }

        static JObject GetResponse(String method, JObject methodParams)
        {
            var client = new RestClient(Url);
            RestRequest request = new RestRequest();

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The server method and the JSON formats are chosen by query parameters; the arguments
            // travel separately in the rest_data form field.
            request.AddQueryParameter("method", method); 
            request.AddQueryParameter("input_type", "JSON");
            request.AddQueryParameter("response_type", "JSON");

            request.AddParameter("rest_data", methodParams, ParameterType.GetOrPost); 
            var response = client.Post(request);

            if (!response.IsSuccessful) 
            {
                // The message falls back to the response body when RestSharp supplies no
                // ErrorMessage.
                throw new HttpException((int)response.StatusCode, response.StatusDescription + ": " + (response.ErrorMessage ?? response.Content));
            }
            
            // JObject.Parse throws if the body is not a JSON object, for example an empty body or
            // a top-level array.
            return JObject.Parse(response.Content);
        }
    }
}
