/*
 * Entity Framework context for a database-first model that exposes the four tables the data layer
 * reads and writes, connecting through the hostelAllotmentEntities1 connection string.
 */
namespace CalraNor.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class hostelAllotmentEntities1 : DbContext
    {
        public hostelAllotmentEntities1()
            : base("name=hostelAllotmentEntities1")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Refuses Code First model building, so the model must come from the metadata named by
            // the connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<CocApplication> CocApplications { get; set; }
        public virtual DbSet<HostelApplication> HostelApplications { get; set; }
        public virtual DbSet<SignUp> SignUps { get; set; }
        public virtual DbSet<HostelDue> HostelDues { get; set; }
    }
}
