/*
 * Carries a change date and a list of path-and-file names; the constructor starts the list empty
 * rather than null.
 */
using System;
using System.Collections.Generic;

namespace Dramevan.Web.JsonModel
{
    public class Catalog
    {
        public DateTime ChangeDate { get; set; }
        public List<string> PathAndFileNames { get; set; }

        public Catalog()
        {
            PathAndFileNames = new List<string>();
        }
    }
}
