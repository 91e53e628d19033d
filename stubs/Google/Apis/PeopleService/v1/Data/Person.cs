// Stand-in for Google.Apis.PeopleService.v1.Data.Person and its field types: a contact as the People API gives it.
using System.Collections.Generic;

namespace Google.Apis.PeopleService.v1.Data
{
    /// <summary>
    /// Holds only some of the real Person fields; resourceName, etag and per-field metadata, among
    /// others, are absent here.
    /// </summary>
    public class Person
    {
        public PersonMetadata Metadata { get; set; }
        public IList<Name> Names { get; set; }
        public IList<EmailAddress> EmailAddresses { get; set; }
        public IList<PhoneNumber> PhoneNumbers { get; set; }
        public IList<Address> Addresses { get; set; }
        public IList<Organization> Organizations { get; set; }
        public IList<Nickname> Nicknames { get; set; }
        public IList<Biography> Biographies { get; set; }
        public IList<Birthday> Birthdays { get; set; }
        public IList<Url> Urls { get; set; }
        public IList<ImClient> ImClients { get; set; }
        public IList<Event> Events { get; set; }
        public IList<Photo> Photos { get; set; }
        public IList<Relation> Relations { get; set; }
    }

    public class PersonMetadata
    {
        public IList<Source> Sources { get; set; }
    }

    /// <summary>
    /// Only an Id; the real source also carries its type and etag.
    /// </summary>
    public class Source
    {
        public string Id { get; set; }
    }

    public class Name
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string FamilyName { get; set; }
        public string HonorificPrefix { get; set; }
        public string HonorificSuffix { get; set; }
    }

    public class EmailAddress
    {
        public string Value { get; set; }
    }

    public class PhoneNumber
    {
        public string Value { get; set; }
        public string FormattedType { get; set; }
    }

    public class Address
    {
        public string Type { get; set; }
        public string PoBox { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string Department { get; set; }
        public string Title { get; set; }
    }

    public class Nickname
    {
        public string Value { get; set; }
    }

    public class Biography
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Only the free text; the real birthday also carries a structured Date.
    /// </summary>
    public class Birthday
    {
        public string Text { get; set; }
    }

    public class Url
    {
        public string Value { get; set; }
        public string Type { get; set; }
    }

    public class ImClient
    {
        public string Protocol { get; set; }
        public string FormattedProtocol { get; set; }
        public string Username { get; set; }
    }

    public class Event
    {
        public string Type { get; set; }
        public Date Date { get; set; }
    }

    public class Date
    {
        public int? Year { get; set; }
        public int? Month { get; set; }
        public int? Day { get; set; }
    }

    public class Photo
    {
        public string Url { get; set; }
    }

    public class Relation
    {
        public string Person { get; set; }
        public string Type { get; set; }
    }
}
