/*
 * A student account: a numeric Id with name, CNIC and password strings.
 */
namespace CalraNor.Models
{
    public class SignUp
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string cnic { get; set; }
        public string password { get; set; }
    }
}
