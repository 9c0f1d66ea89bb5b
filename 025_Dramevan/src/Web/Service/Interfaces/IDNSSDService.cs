/*
 * Exposes discovered DNS-SD services, a search trigger, and a completion event.
 */
using System;
using System.Collections.Generic;
using Dramevan.Web.Model;

namespace Dramevan.Web.Service.Interfaces
{
	public interface IDNSSDService
	{
		IEnumerable<DNSSDServiceItem> Services { get; }

		void Search();

		event EventHandler SearchCompleted;
	}
}
