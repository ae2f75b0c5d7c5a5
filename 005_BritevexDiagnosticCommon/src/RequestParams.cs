/*
 * Holds what CallServiceAdvancedAsync needs for one HTTP call: the target URL, verb, content type,
 * timeout, key/value parameters or a ready-made body, extra headers, and where the response goes.
 * The constructor gives parameters, headers and output non-null defaults, so callers can add
 * entries directly; the setters accept any replacement.
 */
using Britevex.Diagnostic.Schema.Params_Results;
using System.Collections.Generic;


namespace Britevex.Diagnostic.Common
{
    public class RequestParams
    {
        private Dictionary<string, string> _parameters;
        private Dictionary<string, string> _headers;
        private RequestOutput _output;

        public RequestParams()
        {
            _parameters = new Dictionary<string, string>();
            _headers = new Dictionary<string, string>();
            _output = new RequestOutput();
        }

        public string url { get; set; }
        public RequestMethods method { get; set; }
        public string contentType { get; set; }
        /// <summary>
        /// Milliseconds; zero or negative keeps HttpWebRequest's default timeout.
        /// </summary>
        public int requestTimeout { get; set; }       
        /// <summary>
        /// When non-empty, replaces the body built from parameters for every verb, though GET never
        /// sends a body.
        /// </summary>
        public string preFormatedParameters { get; set; }
        
        public Dictionary<string, string> parameters {
            get { return _parameters; }
            set { _parameters = value; }
        }
        public Dictionary<string, string> headers
        {
            get { return _headers; }
            set { _headers = value; }
        }
        public RequestOutput output
        {
            get { return _output; }
            set { _output = value; }
        }
    }
}
