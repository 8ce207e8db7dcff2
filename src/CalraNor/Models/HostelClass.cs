/*
 * Wraps one shared Entity Framework context to provide data operations for sign-up accounts,
 * hostel and Coc applications, and hostel dues records, with each write saved at once.
 * Applications are looked up by cnic and carry a status that starts null, reads as In Process, and
 * is set to accepted or rejected by the review methods. Accepting a hostel application also copies
 * the applicant into a new HostelDue row, which the hostelite methods then list, show, edit and
 * delete by CNIC. Lookups take the first match, so duplicate cnic values resolve to whichever row
 * the query returns first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace CalraNor.Models
{


    public class HostelClass : IHostel
    {
        /// <summary>
        /// One context shared by every method; objects returned by the read methods stay tracked by
        /// it, so they can be changed and saved through this same instance.
        /// </summary>
        hostelAllotmentEntities1 et = new hostelAllotmentEntities1();
        /// <summary>
        /// Inserts and saves immediately; nothing here checks for an existing cnic, and
        /// cheackAvailability is the method that reports whether one is free.
        /// </summary>
        public void addStudent(SignUp h)
        {
            et.SignUps.Add(h);
            et.SaveChanges();
        }

        public void delete(string cnic)
        {
            SignUp h = et.SignUps.FirstOrDefault(x => x.cnic.Equals(cnic));
            if (h == null)
            {
                return;
            }
            et.SignUps.Remove(h);
            et.SaveChanges();
        }

        /// <summary>
        /// Marks every property of h as modified, so SaveChanges writes the whole row by its key;
        /// if et already tracks a different object with the same key, Entity Framework refuses to
        /// attach h.
        /// </summary>
        public void update(SignUp h)
        {
            et.Entry(h).State = System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        /// <summary>
        /// Loads the whole table in one query; an empty table gives an empty list, never null.
        /// </summary>
        public List<SignUp> ReadUsers()
        {
            return et.SignUps.ToList();
        }

        public List<HostelApplication> ReadAllotmentApplications()
        {
            return et.HostelApplications.ToList();
        }

        public List<CocApplication> ReadCocApplications()
        {
            return et.CocApplications.ToList();
        }

        /// <summary>
        /// True only when a single query finds an account matching both cnic and password exactly
        /// as stored.
        /// </summary>
        public bool isUser(SignUp h)
        {
            SignUp u = et.SignUps.FirstOrDefault(x => x.cnic.Equals(h.cnic) && x.password.Equals(h.password));
            if (u == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears any incoming status so each new application starts as In Process, whatever the
        /// caller set.
        /// </summary>
        public void addHostelApplication(HostelApplication ha)
        {
            ha.applicationStatus = null;
            et.HostelApplications.Add(ha);
            et.SaveChanges();
        }

        public void addCocApplication(CocApplication coc)
        {
            coc.applicationStatus = null;
            et.CocApplications.Add(coc);
            et.SaveChanges();
        }

        /// <summary>
        /// Maps the stored status to display text: no record gives null, a null status gives In
        /// Process, accepted gives Accepted, and any other value, such as rejected, gives Rejected.
        /// </summary>
        public string checkStatusHostel(string cnic)
        {
            HostelApplication h = et.HostelApplications.FirstOrDefault(x => x.cnic == cnic);
            if(h == null)
            {
                return null;
            }
            if(h.applicationStatus == null)
            {
                return "In Process";
            }
            if(h.applicationStatus == "accepted")
            {
                return "Accepted";
            }
            return "Rejected";
        }

        /// <summary>
        /// Same mapping as checkStatusHostel, applied to the Coc application for this cnic.
        /// </summary>
        public string checkStatusCoc(string cnic)
        {
            CocApplication h = et.CocApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return null;
            }
            if (h.applicationStatus == null)
            {
                return "In Process";
            }
            if (h.applicationStatus == "accepted")
            {
                return "Accepted";
            }
            return "Rejected";
        }


        

        /// <summary>
        /// True if any hostel application has this cnic, whatever its status.
        /// </summary>
        public bool isAppExistH(string cnic)
        {
            HostelApplication h = et.HostelApplications.FirstOrDefault(x => x.cnic == cnic);
            if(h==null)
            {
                return false;
            }
            return true;
        }

        public bool isAppExistC(string cnic)
        {
            CocApplication h = et.CocApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return false;
            }
            return true;
        }


        public void deleteHostel(string cnic)
        {
            HostelApplication h = et.HostelApplications.FirstOrDefault(x => x.cnic == cnic);
            if(h == null)
            {
                return;
            }
            et.HostelApplications.Remove(h);
            et.SaveChanges();
        }
        
        /// <summary>
        /// Copies the applicant's details into a new HostelDue keyed by CNIC and marks the
        /// application accepted; both changes go out in one SaveChanges call. Nothing checks for an
        /// existing HostelDue, so accepting the same cnic twice adds a second row, and
        /// ShowHosteliteProfile then returns only the first.
        /// </summary>
        public void acceptHostel(string cnic)
        {
            HostelApplication h = et.HostelApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return;
            }
            HostelDue mydue = new HostelDue();
            mydue.name = h.name;
            mydue.degree = h.degree;
            mydue.department = h.department;
            mydue.contact = h.contact;
            mydue.city = h.city;
            mydue.year = h.year;
            mydue.image = h.image;
            mydue.CNIC = h.cnic;
           
            et.HostelDues.Add(mydue);
            h.applicationStatus = "accepted";
            // h is already tracked from the query above, so this marks all of its columns for
            // update, not only the status.
            et.Entry(h).State = System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        public void rejectHostel(string cnic)
        {
            HostelApplication h = et.HostelApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return;
            }
            // Only the status changes; any HostelDue created by an earlier acceptance is left in
            // place.
            h.applicationStatus = "rejected";
            et.Entry(h).State = System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        public void deleteCoc(string cnic)
        {
            CocApplication h = et.CocApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return;
            }
            et.CocApplications.Remove(h);
            et.SaveChanges();
        }

        /// <summary>
        /// Unlike acceptHostel, this only updates the status and creates no other record.
        /// </summary>
        public void acceptCoc(string cnic)
        {
            CocApplication h = et.CocApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return;
            }
            h.applicationStatus = "accepted";
            et.Entry(h).State = System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        public void rejectCoc(string cnic)
        {
            CocApplication h = et.CocApplications.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return;
            }
            h.applicationStatus = "rejected";
            et.Entry(h).State = System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        public void deleteUser(string cnic)
        {
            SignUp h = et.SignUps.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return;
            }
            et.SignUps.Remove(h);
            et.SaveChanges();
        }

        /// <summary>
        /// Lists every dues record, or an empty list if there are none.
        /// </summary>
        public List<HostelDue> ReadAllHostelites()
        {
            return et.HostelDues.ToList();

        }

        /// <summary>
        /// Returns null when no dues record has this CNIC; HostelDue names the column CNIC, unlike
        /// the cnic used on the other entities.
        /// </summary>
        public HostelDue ShowHosteliteProfile(string cnic)
        {
            HostelDue h = et.HostelDues.FirstOrDefault(x => x.CNIC == cnic);
            return h;
        }

        public void deleteHostelite(string cnic)
        {
            HostelDue h = et.HostelDues.FirstOrDefault(x => x.CNIC == cnic);
            if(h == null)
            {
                return;
            }
            et.HostelDues.Remove(h);
            et.SaveChanges();
        }

        /// <summary>
        /// Same lookup as ShowHosteliteProfile and EditHosteliteProfile; the returned object stays
        /// tracked by et, so edits to it can be saved through SaveHotelite.
        /// </summary>
        public HostelDue EditHosteliteRecord(string cnic)
        {
            HostelDue h = et.HostelDues.FirstOrDefault(x => x.CNIC == cnic);
            if(h == null)
            {
                return null;
            }
            return h;
        }

        /// <summary>
        /// Writes every column of h back by its key, in the same way update does for accounts.
        /// </summary>
        public void SaveHotelite(HostelDue h)
        {
            et.Entry(h).State=System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        public HostelDue EditHosteliteProfile(string cnic)
        {
            HostelDue h = et.HostelDues.FirstOrDefault(x => x.CNIC == cnic);
            if(h == null)
            {
                return null;
            }
            return h;
        }

        /// <summary>
        /// Returns true when the cnic is unused: First throws when no account matches, and the
        /// catch turns that into true; any other exception, such as a failed connection, also
        /// yields true.
        /// </summary>
        public bool cheackAvailability(string cnic)
        {
            try
            {
                et.SignUps.First(x => x.cnic == cnic);
                return false;
            }catch(Exception e)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the tracked account or null; pair with SaveSignUp to persist changes.
        /// </summary>
        public SignUp EditSignUp(string cnic)
        {
            SignUp h = et.SignUps.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return null;
            }
            return h;
        }

        public void SaveSignUp(SignUp h)
        {
            et.Entry(h).State = System.Data.Entity.EntityState.Modified;
            et.SaveChanges();
        }

        /// <summary>
        /// Returns null both for an unknown cnic and for an account whose name is null.
        /// </summary>
        public string getName(string cnic)
        {
            SignUp h = et.SignUps.FirstOrDefault(x => x.cnic == cnic);
            return h == null ? null : h.name;
        }

        public SignUp showSignUpProfile(string cnic)
        {
            SignUp h = et.SignUps.FirstOrDefault(x => x.cnic == cnic);
            if (h == null)
            {
                return null;
            }
            return h;
        }
    }


}
