// Stand-in for Google.GData.Contacts: ContactsService (which downloads contact photos) and
// ContactsQuery, and the contact's entry fields: nickname, birthday, events, web sites, relations.
using System.Collections.Generic;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Contacts
{
    public class ContactsService : Service
    {
        public ContactsService(string p_ApplicationName) : base(p_ApplicationName)
        {
        }
    }

    public class ContactsQuery : FeedQuery
    {
        public ContactsQuery(string p_BaseUri) : base(p_BaseUri)
        {
        }
    }

    public class ContactEntry
    {
        public string Nickname { get; set; }
        /// <summary>As the card has it, e.g. "1985-04-12".</summary>
        public string Birthday { get; set; }
        public List<Event> Events { get; } = new List<Event>();
        public List<Website> Websites { get; } = new List<Website>();
        public List<Relation> Relations { get; } = new List<Relation>();
    }

    /// <summary>A dated event of the contact, e.g. Relation "anniversary".</summary>
    public class Event
    {
        public string Relation { get; set; }
        public When When { get; set; }
    }

    public class Website
    {
        /// <summary>"home-page", "work" or "other".</summary>
        public string Rel { get; set; }
        public string Href { get; set; }
    }

    public class Relation
    {
        public string Rel { get; set; }
        public string Value { get; set; }
    }
}
