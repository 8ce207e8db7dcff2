/*
 * Holds one hostel resident's record in flat form: each due has an amount and a due date, stored
 * alongside personal and room details. It only carries data and has no behaviour, and the CNIC
 * string identifies a record, in the same way IHostel methods take a cnic to look one up or change
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CalraNor.Models
{
    public class HostelDue
    {
        public Int32 Id
        {
            get;
            set;
        }
        /// <summary>
        /// Id is the only numeric property. Every amount and date, starting here, is a plain
        /// string, so nothing in this type checks its format or adds amounts up.
        /// </summary>
        public string AnnualDues
        {
            get;
            set;
        }
        public string AnnualDueDate
        {
            get;
            set;
        }
        public string MessDues
        {
            get;
            set;
        }
        public string MessDueDate
        {
            get;
            set;
        }
        public string WaterCollerBill
        {
            get;
            set;
        }
        public string WaterCollerDueDate
        {
            get;
            set;
        }
        public string ACBill
        {
            get;
            set;
        }
        public string ACBillDueDate
        {
            get;
            set;
        }
        public string laundaryBill
        {
            get;
            set;
        }
        public string laundaryBillDueDate
        {
            get;
            set;
        }
        public string canteenBill
        {
            get;
            set;
        }
        public string canteenBillDueDate
        {
            get;
            set;
        }
        /// <summary>
        /// This is the value the IHostel cnic parameters match against when a record is read,
        /// edited or deleted.
        /// </summary>
        public string CNIC
        {
            get;
            set;
        }
        /// <summary>
        /// These profile fields are copied into the dues record, so one HostelDue object is enough
        /// to show a resident's profile.
        /// </summary>
        public string name { get; set; }
        public string department { get; set; }
        public string contact { get; set; }
        public string city { get; set; }
        public string year { get; set; }
        public string image { get; set; }
        public string degree { get; set; }
        public string roomNo { get; set; }
    }
}
