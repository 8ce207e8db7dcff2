/*
 * Runs the student side of the site, covering sign-up, sign-in, hostel and certificate
 * applications with image upload, status checks and profile editing, all through an IHostel store.
 * Signing in puts the cnic in Session["userID"]. Most actions test that key, fall back to the
 * SignIn view, and use it instead of request data as the owner of what they read or save.
 * isAppExistH and isAppExistC store the strings "true" or "false" for whether the user has each
 * kind of application, and ShowHosteliteProfile relies on the hostel flag. SignOut nulls every
 * session key the two controllers set.
 */
using CalraNor.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace CalraNor.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Default store, replaced when the IHostel constructor is used.
        /// </summary>
        private IHostel hostel = new HostelClass();

        public HomeController(IHostel h)
        {
            hostel = h;
        }

        public HomeController()
        {

        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult SignUp()
        {
            return View();
        }

        public ActionResult SignIn()
        {
            return View();
        }

        public ActionResult Add(SignUp obj) //creates new user instace
        {
            // When cheackAvailability returns false, the form is shown again and nothing is added.
            if (!hostel.cheackAvailability(obj.cnic))
            {
                return View("SignUp");
            }
            hostel.addStudent(obj);
            // Checking the just-added object with isUser signs the new user in only if the stored
            // credentials match what was posted.
            if (hostel.isUser(obj))
            {
                Session["userID"] = obj.cnic;
                return View("Index");
            }
            else
            {
                return View("InValidSignIn");
            }
        }
        public ActionResult isValid(SignUp obj)
        {
            if (hostel.isUser(obj))
            {              
                Session["userID"] = obj.cnic;
                Session["userName"] = obj.name;
                ViewBag.cnic = Session["userID"];
                string status = hostel.checkStatusHostel(obj.cnic);
                // isAppExistH on the next line overwrites this key with "true" or "false", while
                // HAppAccepted keeps the status string.
                Session["isAppExistH"] = status;
                isAppExistH();
                isAppExistC();
                Session["HAppAccepted"] = status;
                // A redirect makes Index render in a fresh request that sees the new session
                // values.
                return RedirectToAction("Index");
            }
            else
            {
                return View("InValidSignIn");
            }
        }
        public ActionResult ValidSignIn(SignUp obj)
        {
            ViewBag.cnic = Session["userID"];
            isAppExistH();
            // The status is looked up by the posted cnic, while ViewBag.cnic and the existence
            // flag come from the session.
            string status = hostel.checkStatusHostel(obj.cnic);
            Session["HAppAccepted"] = status;
            return View();
        }
        public ActionResult InValidSignIn()
        {
            return View("SignIn");
        }
        public ActionResult HostelApplication()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                ViewBag.cnic = Session["userID"];
                isAppExistH();
                return View();
            }
        }
        public ActionResult HostelApplicationSave(HostelApplication h)
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                // The owner is taken from the session, overwriting any posted cnic.
                h.cnic = (string)Session["userID"];
                // Each file must have a listed image extension, compared in lowercase. For
                // example, "photo.PNG" passes as ".png" and "scan.pdf" stops the save and reshows
                // the form. Files saved before the rejected one stay on disk.
                for (int i = 0; i < Request.Files.Count; i++)
                {
                    var file = Request.Files[i];
                    var extension = System.IO.Path.GetExtension(file.FileName).ToLowerInvariant();
                    if (Array.IndexOf(new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" }, extension) < 0)
                    {
                        return View("HostelApplication");
                    }
                    // A new GUID plus the lowercased extension gives a stored name unrelated to
                    // the client's file name, so uploads cannot overwrite each other.
                    var fileName = Guid.NewGuid() + extension;

                    file.SaveAs(Server.MapPath("~/files/" + fileName));
                    // With several files, image names only the last one saved. With none, it keeps
                    // the posted value.
                    h.image = fileName;
                }
                hostel.addHostelApplication(h);
                return View("Index");
            }
            
        }
        public ActionResult CocApplication()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                ViewBag.cnic = Session["userID"];
                isAppExistC();
                return View();
            }           
        }

        public ActionResult CocApplicationSave(CocApplication coc)
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                // The owner is taken from the session, not from the posted form.
                coc.cnic = (string)Session["userID"];
                hostel.addCocApplication(coc);
                return View("Index");
            }            
        }

        public ActionResult SignOut()
        {        
            // The keys are nulled one by one rather than abandoning the session. Clearing adminID
            // here also ends an admin sign-in.
            Session["HAppAccepted"] = null;
            Session["userID"] = null;
            Session["isAppExistC"] = null;
            Session["isAppExistH"] = null;
            Session["userName"] = null;
            Session["adminID"] = null;
            return View("Index");
        }

        public ActionResult CheckStatusHostel()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                string userId = (string)Session["userID"];
                ViewBag.cnic = userId;
                string statusHostel = hostel.checkStatusHostel(userId);
                ViewBag.statusHostel = statusHostel;
                isAppExistH();
                if (statusHostel == null)
                {
                    return View();
                }
                else
                {
                    ViewBag.statusHostel = statusHostel;
                    return View();
                }
            }              
        }

        public ActionResult CheckStatusCoc()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                string userId = (string)Session["userID"];
                string statusCoc = hostel.checkStatusCoc(userId);
                // A null status sends the user to the application form instead of the status page.
                if (statusCoc == null)
                {
                    return View("CocApplication");
                }
                else
                {
                    ViewBag.statusCoc = statusCoc;
                    return View();
                }
            }            
        }

        public void isAppExistH()
        {
            // The result is stored as the string "true" or "false", which ShowHosteliteProfile
            // compares against. With no signed-in user, a null id is passed to the store.
            string userId = (string)Session["userID"];          
            if (hostel.isAppExistH(userId)) {

                Session["isAppExistH"] = "true";
            }
            else {
                Session["isAppExistH"] = "false";
            }
        }
       
        public void isAppExistC() {
            string userId = (string)Session["userID"];
            if (hostel.isAppExistC(userId))
            {

                Session["isAppExistC"] = "true";
            }
            else
            {
                Session["isAppExistC"] = "false";
            }
        }
        public ActionResult ShowHosteliteProfile()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                // The profile is shown only when the flag is "true", as set by isAppExistH during
                // sign-in or on the application pages. Any other value shows the status page.
                if ((string)Session["isAppExistH"] != "true")
                {
                    // CheckStatusHostel returns a View() with no name, which MVC resolves from the
                    // current route's action, so the view used is ShowHosteliteProfile with the
                    // status values in ViewBag.
                    return CheckStatusHostel();
                }
                else {
                    string cnic = (string)Session["userID"];
                    HostelDue h = hostel.ShowHosteliteProfile(cnic);
                    ViewBag.showHostelite = h;
                }                
                return View();    
            }           
        }
        public ActionResult EditHosteliteProfile()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else {
                string cnic = (string)Session["userID"];
                HostelDue h = hostel.EditHosteliteProfile(cnic);
                ViewBag.EditHoteliteAdminProfile = h;
                return View();
            }
           
        }
        public ActionResult SaveHostelite()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else {
                // The stored record for the session user is reloaded, and UpdateModel then copies
                // posted values onto it except Id and CNIC, so a post cannot change the record's
                // keys.
                HostelDue own = hostel.EditHosteliteProfile((string)Session["userID"]);
                // UpdateModel throws when the updated model fails validation, so SaveHotelite is
                // reached only with a valid record.
                UpdateModel(own, null, null, new[] { "Id", "CNIC" });
                hostel.SaveHotelite(own);
                return RedirectToAction("ShowHosteliteProfile");
            }
          
        }
        public ActionResult About()
        {
            return View();
        }
        public ActionResult MsgOfVc()
        {
            return View();
        }
        public ActionResult hierarchy()
        {
            return View();
        }
        public ActionResult RulesAndReg() {
            return View();
        }
        public ActionResult IntroOfRalmefen()
        {
            return View();
        }
        public ActionResult checkAvailability() {
            // cnic is read from any request source, so it works from a query string as well as a
            // form.
            string cnic = Request["cnic"];
           
            if (hostel.cheackAvailability(cnic))
            {
                // MVC treats a null result as an empty response, so an available cnic returns
                // nothing and a taken one renders the view.
                return null;
             
            }
            else
            {               
                return View();
            }
           
        }
        public ActionResult EditSignUp()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                string cnic = (string)Session["userID"];
                SignUp obj = hostel.EditSignUp(cnic);
                ViewBag.EditSignUp = obj;
                return View();
            }    
        }
        public ActionResult SaveSignUp()
        {
            if (Session["userID"] == null)
            {
                return View("SignIn");
            }
            else
            {
                SignUp own = hostel.EditSignUp((string)Session["userID"]);
                // The same reload-then-update pattern as SaveHostelite, here excluding Id and
                // cnic.
                UpdateModel(own, null, null, new[] { "Id", "cnic" });
                hostel.SaveSignUp(own);
                return View("Index");
            }           
        }
        public ActionResult showSignUpProfile()
        {
            // No session check here, so a missing userID passes null to showSignUpProfile.
            string cnic = (string)Session["userID"];
            SignUp obj = hostel.showSignUpProfile(cnic);
            ViewBag.showSignUp = obj;
            return View();
        }

        
    }       
}
