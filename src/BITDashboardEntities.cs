/*
 * Entity Framework context that takes its connection from the configuration entry named
 * BITDashboardEntities and exposes the UserDetail rows as one set; the model is not built by
 * code-first discovery.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using WebDashboard.Models;
using System.Web.Mvc;

namespace WebDashboard
{
    public class BITDashboardEntities : DbContext
    {
        public BITDashboardEntities()
            : base("name=BITDashboardEntities")
        {
        }
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops the context from building its model by code-first conventions,
            // so it depends on a mapping supplied with the named connection.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<UserDetail> UserDetails { get; set; }

    }
}
