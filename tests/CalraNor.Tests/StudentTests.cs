/*
 * Drives the student side of CalraNor through Browser sessions against the one shared Server:
 * public pages, sign-up, sign-in and sign-out, account edits, and hostel and CoC applications.
 * Every test signs up its own CNIC, and some use a second Browser to act as a separate visitor
 * with no session.
 */
namespace CalraNor.Tests;

[Collection("server")]
public class StudentTests(Server server)
{
    private const string SignInForm = "action=\"/Home/isValid\"";

    [Fact]
    public void InformationPagesRenderInTheLayout()
    {
        var browser = new Browser(server);
        // An empty path is the site root; each page must show its heading together with the
        // layout's sign-up link for an anonymous visitor.
        foreach (var (path, heading) in new[] { ("", "RALMEFEN Hostel"), ("Home/About", "About"), ("Home/MsgOfVc", "Message of the Vice Chancellor"), ("Home/hierarchy", "Hierarchy"), ("Home/RulesAndReg", "Rules and Regulations"), ("Home/IntroOfRalmefen", "Introduction of RALMEFEN") })
        {
            var page = browser.Get(path);
            Assert.Contains("<h2>" + heading + "</h2>", page);
            Assert.Contains("<a href=\"/Home/SignUp\">Sign up</a>", page);
        }
    }

    [Fact]
    public void SigningUpStoresTheAccountAndSignsIn()
    {
        var browser = new Browser(server);
        var cnic = browser.SignUp();
        // Sign-up also signs the visitor in, so the layout shows the sign-out link with the CNIC.
        Assert.Contains("Sign out (" + cnic + ")", browser.Get(""));
        Assert.Contains("Name: Student " + cnic, browser.Get("Home/showSignUpProfile"));
    }

    [Fact]
    public void CheckAvailabilityReportsATakenCnicAndAnswersNothingForAFreeOne()
    {
        var browser = new Browser(server);
        var cnic = browser.SignUp();
        Assert.Contains("already taken", browser.Get("Home/checkAvailability?cnic=" + cnic));
        // "free-" plus a CNIC that exists was never signed up, so the answer body is empty.
        Assert.Equal("", browser.Get("Home/checkAvailability?cnic=free-" + cnic));
        // A separate, anonymous visitor is refused that CNIC at sign-up too.
        Assert.Contains("already taken", new Browser(server).Post("Home/Add", "name", "Other", "cnic", cnic, "password", "other"));
    }

    [Fact]
    public void SigningInNeedsTheRightPassword()
    {
        // The account is created in a different session, so this browser starts signed out.
        var cnic = new Browser(server).SignUp();
        var browser = new Browser(server);
        var refused = browser.Post("Home/isValid", "cnic", cnic, "password", "wrong");
        Assert.Contains("The CNIC or password is wrong", refused);
        // A failed sign-in leaves the session anonymous, so pages behind sign-in still show the
        // sign-in form.
        Assert.Contains(SignInForm, browser.Get("Home/HostelApplication"));
        Assert.Contains("Sign out (" + cnic + ")", browser.Post("Home/isValid", "cnic", cnic, "password", "pw-" + cnic));
        Assert.Contains("action=\"/Home/HostelApplicationSave\"", browser.Get("Home/HostelApplication"));
    }

    [Fact]
    public void SigningOutEndsTheSessionAndPagesBehindSignInShowSignIn()
    {
        var browser = new Browser(server);
        browser.SignUp();
        Assert.DoesNotContain("Sign out", browser.Get("Home/SignOut"));
        foreach (var page in new[] { "HostelApplication", "CocApplication", "CheckStatusHostel", "CheckStatusCoc", "ShowHosteliteProfile", "EditHosteliteProfile", "EditSignUp" })
        {
            Assert.Contains(SignInForm, browser.Get("Home/" + page));
        }
    }

    [Fact]
    public void EditingTheAccountIsSaved()
    {
        var browser = new Browser(server);
        var cnic = browser.SignUp();
        var form = Browser.Form(browser.Get("Home/EditSignUp"));
        // The CNIC input comes second in the form, after name, and carries the account's CNIC.
        Assert.Equal(new[] { "cnic", cnic }, form.Skip(2).Take(2));
        form = Browser.With(Browser.With(form, "name", "Renamed"), "password", "new-pw");
        browser.Post("Home/SaveSignUp", form.ToArray());
        Assert.Contains("Name: Renamed", browser.Get("Home/showSignUpProfile"));
        // A new session signs in with the changed password.
        Assert.Contains("Sign out (" + cnic + ")", new Browser(server).Post("Home/isValid", "cnic", cnic, "password", "new-pw"));
    }

    [Fact]
    public void AHostelApplicationWithAPhotoIsStored()
    {
        var browser = new Browser(server);
        var cnic = browser.SignUp();
        Assert.Contains("No hostel application", browser.Get("Home/CheckStatusHostel"));
        // A .pdf photo is refused: the answer is the form again and no application is stored.
        Assert.Contains("action=\"/Home/HostelApplicationSave\"", browser.ApplyForHostel(cnic, "photo.pdf"));
        Assert.Contains("No hostel application", browser.Get("Home/CheckStatusHostel"));
        browser.ApplyForHostel(cnic);
        var other = new Browser(server);
        // A second applicant's upload sits in the same folder, so the lookup below must pick out
        // this student's file by content.
        other.ApplyForHostel(other.SignUp());
        Assert.Contains("Status: <b>In Process</b>", browser.Get("Home/CheckStatusHostel"));
        // Single also proves the refused .pdf upload, whose bytes were the same CNIC, left no file
        // behind.
        var photo = Directory.GetFiles(Path.Combine(server.App, "files")).Single(f => File.ReadAllText(f) == cnic);
        Assert.Equal(cnic, System.Text.Encoding.ASCII.GetString(browser.GetBytes("files/" + Path.GetFileName(photo))));
        Assert.Contains("already applied", browser.Get("Home/HostelApplication"));
        // An application alone gives no hostelite record; that comes only after the admin accepts
        // it.
        Assert.Contains("No hostelite record", browser.Get("Home/ShowHosteliteProfile"));
    }

    [Fact]
    public void ACocApplicationIsStored()
    {
        var browser = new Browser(server);
        var cnic = browser.SignUp();
        // With no CoC application yet, the status page offers the application form with the CNIC
        // already filled in.
        var none = browser.Get("Home/CheckStatusCoc");
        Assert.Contains("action=\"/Home/CocApplicationSave\"", none);
        Assert.Contains("name=\"cnic\" value=\"" + cnic + "\"", none);
        browser.ApplyForCoc(cnic);
        Assert.Contains("Status: <b>In Process</b>", browser.Get("Home/CheckStatusCoc"));
        Assert.Contains("already applied", browser.Get("Home/CocApplication"));
    }
}
