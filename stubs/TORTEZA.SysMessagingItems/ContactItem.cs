// Stands in for ContactItem of the maker's TORTEZA.SysMessagingItems library: a contact, filled
// from the Google contact, with the vCard file a writer reads (VCardPath).
using System;

namespace TORTEZA.SysMessagingItems
{
    [Serializable]
    public class ContactItem : GenericMessageItem
    {
        public string VCardPath;
        public string FullName;
        public string FirstName;
        public string MiddleName;
        public string LastName;
        public string Title;
        public string NickName;
        public string Notes;
        public DateTime Birthday;
        public DateTime Anniversary;
        public string CompanyName;
        public string JobTitle;
        public string Department;
        public string GoogleTalk;
        public string AIM;
        public string Yahoo;
        public string Skype;
        public string QQ;
        public string ICQ;
        public string MSN;
        public string JabberID;
        public string HomeTelephoneNumber;
        public string BusinessTelephoneNumber;
        public string MobileTelephoneNumber;
        public string HomeFaxNumber;
        public string BusinessFaxNumber;
        public string PagerNumber;
        public string OtherTelephoneNumber;
        public string OtherFaxNumber;
        public string AssistantTelephoneNumber;
        public string CallbackTelephoneNumber;
        public string CarTelephoneNumber;
        public string ISDNNumber;
        public string CompanyMainTelephoneNumber;
        public string PrimaryTelephoneNumber;
        public string RadioTelephoneNumber;
        public string TTYTDDTelephoneNumber;
        public string TelexNumber;
        public string PersonalHomePage;
        public string BusinessHomePage;
        public string BusinessAddressStreet;
        public string BusinessAddressState;
        public string BusinessAddressCity;
        public string BusinessAddressCountry;
        public string BusinessAddressPostalCode;
        public string BusinessAddressPostOfficeBox;
        public string HomeAddressStreet;
        public string HomeAddressState;
        public string HomeAddressCity;
        public string HomeAddressCountry;
        public string HomeAddressPostalCode;
        public string HomeAddressPostOfficeBox;
        public string OtherAddressStreet;
        public string OtherAddressState;
        public string OtherAddressCity;
        public string OtherAddressCountry;
        public string OtherAddressPostalCode;
        public string OtherAddressPostOfficeBox;
        public string Spouse;
        public string AssistantName;
        public string ManagerName;
        public string Children;
        public string ReferredBy;
    }
}
