/*
 * Declares the storage contract for sign-ups, hostel and CoC applications, and resident dues
 * records. Apart from the add, update and read-all calls, every member takes a cnic string as the
 * key. The edit methods return the same types that the save methods accept, so a caller can read a
 * record, change it and write it back.
 */
using System.Collections.Generic;
using System.Web;
using System.Transactions;
using System.Data.SqlClient;

namespace CalraNor.Models
{
    public interface IHostel
    {
        void addStudent(SignUp h);
        void delete(string cnic);
        void update(SignUp h);

        List<SignUp> ReadUsers();

        List<HostelApplication> ReadAllotmentApplications();


        List<CocApplication> ReadCocApplications();

        /// <summary>
        /// Takes a whole SignUp rather than a cnic, so the implementation decides which fields it
        /// compares.
        /// </summary>
        bool isUser(SignUp u);

       

        void addHostelApplication(HostelApplication ha);

        void addCocApplication(CocApplication coc);

        /// <summary>
        /// This returns the status as a string, and its possible values are not fixed by this
        /// interface.
        /// </summary>
        string checkStatusHostel(string cnic);

        string checkStatusCoc(string cnic);

        /// <summary>
        /// The H and C suffixes match the hostel and CoC pairs of the check, accept, reject and
        /// delete members.
        /// </summary>
        bool isAppExistH(string cnic);

        bool isAppExistC(string cnic);


        void deleteHostel(string cnic);

        void acceptHostel(string cnic);

        void rejectHostel(string cnic);
        //-------------------CoC-----------
        void deleteCoc(string cnic);

        void acceptCoc(string cnic);

        void rejectCoc(string cnic);
        

        void deleteUser(string cnic);



        List<HostelDue> ReadAllHostelites();

        HostelDue ShowHosteliteProfile(string cnic);
       
        void deleteHostelite(string cnic);
        //--------------update--------------
        HostelDue EditHosteliteRecord(string cnic);

        /// <summary>
        /// This pairs with EditHosteliteRecord or EditHosteliteProfile, which return a HostelDue to
        /// modify before it is passed back here.
        /// </summary>
        void SaveHotelite(HostelDue h);

        void SaveSignUp(SignUp h);

       

        HostelDue EditHosteliteProfile(string cnic);
        bool cheackAvailability(string cnic);

        SignUp EditSignUp(string cnic);
        string getName(string cnic);


        SignUp showSignUpProfile(string cnic);

    }
}
