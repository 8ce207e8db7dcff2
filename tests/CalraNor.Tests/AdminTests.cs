/*
 * Drives the admin side of CalraNor through separate Browser sessions against the one shared
 * Server. Each test signs up fresh students, whose CNICs are unique per call, so tests stay
 * independent even though they share the database. Admin sessions come from signing in as
 * hostel_admin, either by hand or through Browser.Admin.
 */
namespace CalraNor.Tests;

[Collection("server")]
public class AdminTests(Server server)
{
    private const string AdminSignInForm = "action=\"/Admin/AdminPanal\"";

    [Fact]
    public void TheAdminSignsInOnlyWithTheAdminPassword()
    {
        var admin = new Browser(server);
        // After this failed sign-in the admin session stays anonymous, so every admin page below
        // must answer with the sign-in form.
        Assert.Contains("Admin sign-in failed", admin.Post("Admin/AdminPanal", "cnic", "hostel_admin", "password", "<WRONG>"));
        var student = new Browser(server);
        student.SignUp();
        foreach (var page in new[] { "ShowAllUser", "ShowAllAllotments", "ShowAllHostelApplications", "ShowAllCocApplications", "ShowAllHosteliteStudents", "EditHosteliteRecords", "DeleteUser" })
        {
            Assert.Contains(AdminSignInForm, admin.Get("Admin/" + page));
            // A signed-in student is not an admin, so the student also gets the admin sign-in
            // form.
            Assert.Contains(AdminSignInForm, student.Get("Admin/" + page));
        }
        Assert.Contains("Admin panel", admin.Post("Admin/AdminPanal", "cnic", "hostel_admin", "password", "<ADMIN_PASSWORD>"));
    }

    [Theory]
    [InlineData("Hostel")]
    [InlineData("Coc")]
    public void TheAdminAcceptsRejectsAndDeletesApplications(string kind)
    {
        var admin = Browser.Admin(server);
        // A null status stands for Delete: the application disappears from the admin list, and the
        // student's status page shows no status line.
        foreach (var (action, status) in new[] { ("Accept", "Accepted"), ("Reject", "Rejected"), ("Delete", null) })
        {
            // A fresh student each round, so each action works on an application of its own.
            var student = new Browser(server);
            var cnic = student.SignUp();
            if (kind == "Hostel") student.ApplyForHostel(cnic); else student.ApplyForCoc(cnic);
            Assert.Contains("<td>" + cnic + "</td>", admin.Get("Admin/ShowAll" + kind + "Applications"));
            var list = admin.Get("Admin/" + action + kind + "Application?cnic=" + cnic);
            // Each action answers with the updated list; the CNIC's row stays after Accept or
            // Reject and is gone after Delete.
            Assert.Equal(status != null, list.Contains("<td>" + cnic + "</td>"));
            var page = student.Get("Home/CheckStatus" + kind);
            Assert.True(status == null ? !page.Contains("Status:") : page.Contains("Status: <b>" + status + "</b>"), page);
        }
    }

    [Fact]
    public void AcceptingAHostelApplicationMakesAHosteliteWhoseDuesTheAdminEdits()
    {
        var (student, admin, cnic) = AcceptedHostelite();
        Assert.Contains("<td>" + cnic + "</td>", admin.Get("Admin/ShowAllHosteliteStudents"));
        var form = Browser.Form(admin.Get("Admin/EditHosteliteRecords?cnic=" + cnic));
        // Form gives name and value pairs in turn, so a field's value sits at the index after its
        // name.
        Assert.Equal("Physics", form[form.IndexOf("department") + 1]);
        var image = form[form.IndexOf("image") + 1];
        // ApplyForHostel uploads the CNIC's ASCII bytes as the photo, so the stored image file
        // must read back as the CNIC.
        Assert.Equal(cnic, System.Text.Encoding.ASCII.GetString(admin.GetBytes("files/" + image)));
        admin.Post("Admin/SaveHostelite", Browser.With(Browser.With(form, "roomNo", "B-12"), "MessDues", "4500").ToArray());
        student.Get("Home/CheckStatusHostel");
        var profile = student.Get("Home/ShowHosteliteProfile");
        Assert.Contains("<dd>B-12</dd>", profile);
        Assert.Contains("<dd>4500</dd>", profile);
        Assert.Contains("src=\"/files/" + image + "\"", profile);
        form = Browser.Form(student.Get("Home/EditHosteliteProfile"));
        student.Post("Home/SaveHostelite", Browser.With(form, "contact", "0311").ToArray());
        profile = student.Get("Home/ShowHosteliteProfile");
        Assert.Contains("<dd>0311</dd>", profile);
        // The student's own save keeps the room number the admin set.
        Assert.Contains("<dd>B-12</dd>", profile);
    }

    [Fact]
    public void TheAdminDeletesUsersAndHostelites()
    {
        var (student, admin, cnic) = AcceptedHostelite();
        Assert.DoesNotContain("<td>" + cnic + "</td>", admin.Get("Admin/DeleteHostelite?cnic=" + cnic));
        // Deleting the hostelite leaves the allotment listed.
        Assert.Contains("<td>" + cnic + "</td>", admin.Get("Admin/ShowAllAllotments"));
        Assert.DoesNotContain("<td>" + cnic + "</td>", admin.Get("Admin/DeleteUser?cnic=" + cnic));
        // Once the user is deleted, the password used at sign-up no longer works.
        Assert.Contains("The CNIC or password is wrong", new Browser(server).Post("Home/isValid", "cnic", cnic, "password", "pw-" + cnic));
    }

    // A student whose hostel application the admin has accepted, the admin's session and the student's CNIC.
    private (Browser, Browser, string) AcceptedHostelite()
    {
        var student = new Browser(server);
        var cnic = student.SignUp();
        student.ApplyForHostel(cnic);
        var admin = Browser.Admin(server);
        admin.Get("Admin/AcceptHostelApplication?cnic=" + cnic);
        return (student, admin, cnic);
    }
}
