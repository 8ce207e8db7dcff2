/*
 * Runs the administrator's pages, where sign-in is checked against two application settings, then
 * users, hostel and certificate applications and hostellers are listed and acted on through an
 * IHostel store. AdminPanal sets Session["adminID"] when both values match. Every other action
 * except Index and InvalidSignInAdmin tests that key first and renders the Index view when it is
 * absent. Each changing action calls one store method keyed by cnic, then redirects to the listing
 * that shows the changed set. HomeController's SignOut clears adminID along with the student keys.
 */
using CalraNor.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;

namespace CalraNor.Controllers
{
    public class AdminController : Controller
    {
        
        /// <summary>
        /// The store every action reads and writes. The IHostel constructor replaces it with the
        /// supplied instance, while the parameterless constructor keeps a new HostelClass.
        /// </summary>
        private IHostel adminRALMEFEN = new HostelClass();
        private IHostel hostel = new HostelClass();
        HomeController home = new HomeController();

        public AdminController(IHostel h)
        {
            adminRALMEFEN = h;
        }

        public AdminController()
        {

        }

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult ShowAllAllotments()
        {
            // A null adminID means no admin sign-in in this session, so the action renders the
            // sign-in form instead of the data.
            if(Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                return View(adminRALMEFEN.ReadUsers());
            }
           
        }
        public ActionResult ShowAllUser() // fetches all students record fromn the databse
        {
            if(Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                return View(adminRALMEFEN.ReadUsers());
            }
            
        }
        public ActionResult ShowAllHostelApplications() // fetches all the applications for hostel allotment from the database
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                return View(adminRALMEFEN.ReadAllotmentApplications());
            }
            
        }
        public ActionResult ShowAllCocApplications() // fetches all the applications for coc certificate from the datbase
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                return View(adminRALMEFEN.ReadCocApplications());
            }

        }
        public ActionResult DeleteHostelApplication(string cnic) // deltes the application from the database if the admin does not accepts that request
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                // cnic comes from the request unchecked, so the store's handling of a null or
                // unmatched value decides what happens.
                adminRALMEFEN.deleteHostel(cnic);
                // Redirecting, rather than rendering, makes the browser fetch the list again after
                // the change, so a refresh repeats only the read and not the delete.
                return RedirectToAction("ShowAllHostelApplications");
            }
            
        }
        public ActionResult AcceptHostelApplication(string cnic) // confirms hostel allotment if admin accepts application for hostel allotment
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.acceptHostel(cnic);
                return RedirectToAction("ShowAllHostelApplications");
            }
            
        }
        public ActionResult RejectHostelApplication(string cnic) // rejects the application for hostel allotment
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.rejectHostel(cnic);
                return RedirectToAction("ShowAllHostelApplications");
            }           
        }
        public ActionResult DeleteCocApplication(string cnic)
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.deleteCoc(cnic);
                return RedirectToAction("ShowAllCocApplications");
            }
            
        }
        public ActionResult AcceptCocApplication(string cnic)
        {
             if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.acceptCoc(cnic);
                return RedirectToAction("ShowAllCocApplications");
            }
            
        }
        public ActionResult RejectCocApplication(string cnic)
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.rejectCoc(cnic);
                return RedirectToAction("ShowAllCocApplications");
            }
            
        }
        public ActionResult DeleteUser(string cnic)
        {
            if(Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.deleteUser(cnic);
                return RedirectToAction("ShowAllUser");
            }
            
        }
        public ActionResult ShowAllHosteliteStudents()
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                return View(adminRALMEFEN.ReadAllHostelites());
            }          
        }
        [ValidateInput(false)]
        public ActionResult AdminPanal(SignUp obj)
        {
            // Both posted fields must equal the adminCnic and adminPassword application settings,
            // and a mismatch in either one shows the InvalidSignInAdmin view.
            if(obj.cnic == WebConfigurationManager.AppSettings["adminCnic"] && obj.password == WebConfigurationManager.AppSettings["adminPassword"])
            {
                // Setting userID as well lets the admin pass the userID checks in HomeController.
                Session["userID"] = obj.cnic;
                // adminID is the key that every guarded admin action tests.
                Session["adminID"] = obj.cnic;
                return View("AdminPanal");
            }
            else
            {
                return View("InvalidSignInAdmin");
            }
        }
        public ActionResult DeleteHostelite(string cnic)
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                adminRALMEFEN.deleteHostelite(cnic);
                return RedirectToAction("ShowAllHosteliteStudents");
            }          
        }
        public ActionResult EditHosteliteRecords(string cnic)
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else {
                // The record is handed to the view through ViewBag rather than as the view model.
                HostelDue h = adminRALMEFEN.EditHosteliteRecord(cnic);
                ViewBag.EditHoteliteAdmin = h;
                return View();                   
            }
        }
        public ActionResult SaveHostelite(HostelDue h)
        {
            if (Session["adminID"] == null)
            {
                return View("Index");
            }
            else
            {
                // The HostelDue is bound from every posted field, its key included, and saved as
                // received. HomeController.SaveHostelite instead reloads the record and excludes
                // Id and CNIC.
                adminRALMEFEN.SaveHotelite(h);
                return RedirectToAction("ShowAllHosteliteStudents");
            }
        }
        /// <summary>
        /// No session check, so this view is reachable by URL with or without an admin sign-in.
        /// </summary>
        public ActionResult InvalidSignInAdmin()
        {
            return View();
        }

    }
}
