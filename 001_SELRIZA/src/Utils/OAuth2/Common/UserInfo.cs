/*
 * Data contract for a user-info JSON reply, keyed by its snake_case names, with the subject
 * identifier read into Id. Only name and email lack IsRequired = false, but DataMember defaults to
 * not required, so a reply missing any field still deserializes and leaves that property null.
 */
using System.Runtime.Serialization;

namespace SELRIZA.Utils.OAuth2.Common
{
    [DataContract]
    public class UserInfo
    {
        [DataMember(Name = "name")] public string Name { get; set; }
        [DataMember(Name = "kind", IsRequired = false)] public string Kind { get; set; }
        [DataMember(Name = "email")] public string Email { get; set; }
        [DataMember(Name = "picture", IsRequired = false)]  public string Picture { get; set; }
        [DataMember(Name = "locale", IsRequired = false)] public string Locale { get; set; }
        [DataMember(Name = "family_name", IsRequired = false)] public string FamilyName { get; set; }
        [DataMember(Name = "given_name", IsRequired = false)] public string GivenName { get; set; }
        [DataMember(Name = "sub", IsRequired = false)] public string Id { get; set; }
        [DataMember(Name = "profile", IsRequired = false)] public string Profile { get; set; }
        [DataMember(Name = "gender", IsRequired = false)] public string Gender { get; set; }
    }
}
