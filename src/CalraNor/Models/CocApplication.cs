/*
 * Row of a Coc application, keyed by Id and looked up by cnic; applicationStatus is null while
 * pending, and otherwise accepted or rejected.
 */
namespace CalraNor.Models
{
    public class CocApplication
    {
        public int Id { get; set; }
        public string name { get; set; }
        public string department { get; set; }
        public string degree { get; set; }
        public string contact { get; set; }
        public string city { get; set; }
        public string year { get; set; }
        public string category { get; set; }
        public string applicationStatus { get; set; }
        public string cnic { get; set; }
    }
}
