// Stand-in for Google.Apis.Drive.v2.Data.About and User: the signed-in Drive user.
namespace Google.Apis.Drive.v2.Data
{
    public class About
    {
        public User User { get; set; }
    }

    public class User
    {
        public string EmailAddress { get; set; }
    }
}
