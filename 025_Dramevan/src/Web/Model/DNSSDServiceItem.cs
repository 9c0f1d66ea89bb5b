/*
 * Holds one service found through DNS-SD: its names, host, address, port, type and domain, plus
 * two resolution flags and a string dictionary. Callers fill it in through the plain properties as
 * resolution proceeds.
 */
using System.Collections.Generic;
using System.Net;

namespace Dramevan.Web.Model
{
    public class DNSSDServiceItem
    {
        private string _name;
        private string _fullName;
        private string _hostName;
        private IPAddress _ip;
        private int _port;
        private string _type;
        private bool _isResolved = false;
        private bool _isQueryResolved = false;
        private string _domain;

        public DNSSDServiceItem()
        {
            // Message starts as an empty dictionary, but its public setter can still replace it
            // with null.
            Message = new Dictionary<string, string>();
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string FullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }

        public string HostName
        {
            get { return _hostName; }
            set { _hostName = value; }
        }

        public IPAddress Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public bool IsResolved
        {
            get { return _isResolved; }
            set { _isResolved = value; }
        }

        public bool IsQueryResolved
        {
            get { return _isQueryResolved; }
            set { _isQueryResolved = value; }
        }

        /// <summary>
        /// True only once both IsResolved and IsQueryResolved have been set, and both start false.
        /// For example, a resolved host whose query is still pending reports false.
        /// </summary>
        public bool IsFullyResolved
        {
            get { return _isResolved && _isQueryResolved; }
        }

        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        public Dictionary<string, string> Message { get; set; }
    }
}
