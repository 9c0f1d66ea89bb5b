/*
 * Builds two in-memory event catalogues when constructed: standard events read from an embedded
 * XML scenario resource, and drug events generated from the drug library. LoadEvents rebuilds the
 * first event view of the scenario file and stores it back. LoadAllEvents flattens that view into
 * EventsList. LoadDrugEvents builds one category per drug-library category and flattens it into
 * DrugsList. Static helpers fill a drug event's administrations per route with concentration,
 * dose, slider and display data, and create or enumerate event views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dramevan.Poco;
using Dramevan.Shared;
using DrugLib;
using DrugLib.Enumerations;
using Zalrevel.RuntimeHelpers;
using Zalrevel.ScenarioFileLib;
using static Zalrevel.ScenarioFileLib.Enumerations;
using LiquidTechnologies.Runtime.Net40;
using SimDesigner.DataModels;

namespace DramevanPlayer.Model
{
	public class EventLibrary : IEventLibrary
	{
		/// <summary>
		/// Chooses what EnumerateEvents reads: View means correct-treatment items, Related means
		/// related-event items, and All means the union of both.
		/// </summary>
		public enum FindArg
		{
			View	 = 0,
			Related	 = 1,
			All		 = 2
		}

		private EventViewType        StandardEvents        { get; set; }
		private ScenarioFile         eventLibraryFileStandardEvents;
		/// <summary>
		/// Holds the items of every items collection in every standard category, not only the
		/// correct-treatment ones.
		/// </summary>
		public List<AnyViewItemType> EventsList            { get; private set; }
		public List<AnyViewItemType> DrugsList             { get; private set; }
		private XmlSerializationContext _scenarioFileContext = new XmlSerializationContext();

		/// <summary>
		/// The order matters because LoadAllEvents reads StandardEvents, which only LoadEvents
		/// assigns.
		/// </summary>
		public EventLibrary ()
		{
			LoadEvents ();
			LoadAllEvents ();
			LoadDrugEvents ();
		}

		private void LoadEvents ()
		{
			var elfs = true;
			// The library is read from a manifest resource of the calling assembly, so the
			// resource must be embedded in whichever assembly constructs this class.
			eventLibraryFileStandardEvents = new ScenarioFile ();
			if (elfs == true) {
				//
				//Create the stream
				//
				eventLibraryFileStandardEvents.FromXmlStream (
					Assembly.GetCallingAssembly ()
						.GetManifestResourceStream ("Dramevan.Web.Resources.Events.ZalrevelStandardEventLibrary.xml"), _scenarioFileContext);
			}

			// AddUnsetEvents returns the view unchanged when it has no categories; otherwise it
			// returns a newly built view.
			StandardEvents = AddUnsetEvents (eventLibraryFileStandardEvents.EventViews.EventViewCol [0]);

			// A composite item none of whose sub-items is validly set and marked IncludeInView is
			// flagged ShowAsSimple.
			var simpleEvents = EnumerateEvents (StandardEvents, FindArg.View).Where (e => e.IsComposite ());
			foreach (var evnt in simpleEvents) {
				if (!evnt.CompositeViewItem.ViewItems.ViewItemCol.Any (v => v.IsValidIncludeInView && v.IncludeInView))
					evnt.CompositeViewItem.ShowAsSimple = true;
			}

			// The rebuilt view replaces the first view in the file so that later readers of the
			// file see the same items.
			if (StandardEvents != null) {
				eventLibraryFileStandardEvents.EventViews.EventViewCol [0] = StandardEvents;
			} else {
				eventLibraryFileStandardEvents.EventViews = null;
			}
		}


		private void LoadAllEvents ()
		{
			EventsList = new List<AnyViewItemType> ();
			foreach (CategoryType cat in StandardEvents.Categories.CategoryCol) {
				foreach (ViewItemsType vitems in cat.ViewItemsCol) {
					EventsList.AddRange (vitems.ViewItemCol);
				}
			}
		}

		/// <summary>
		/// Rebuilds each category with a cloned display name, or a default "Correct treatment"
		/// name, and carries over only its correct-treatment items. The items are added by
		/// reference. For each item with an unset event, a clone whose unset event has
		/// ShowMainEvent set to false is also appended, unless an item with the same EventId is
		/// already in the new collection.
		/// </summary>
		private EventViewType AddUnsetEvents (EventViewType events)
		{
			if (events.Categories == null)
				return events;

			var nevents = CreateEventView ("");

			foreach (var category in events.Categories.CategoryCol) {
				var ncategory = new CategoryType ();

				if (category.DisplayName != null)
					ncategory.DisplayName = (TranslatableStringType)category.DisplayName.Clone ();
				else
					ncategory.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType ("Correct treatment");
				ncategory.ViewItemsCol.Add (CreateViewItems ("Correct treatment"));

				if (category.IsValidCorrectTreatment ()) {
					foreach (var ev in category.CorrectTreatment().ViewItemCol) {
						ncategory.CorrectTreatment ().ViewItemCol.Add (ev);
						if (ev.HasUnsetEvent ()) {
							var hasEvent = false;
							// Cloning keeps the ShowMainEvent change off the original item, which
							// was added just above.
							var evcopy = (AnyViewItemType)ev.Clone ();
							evcopy.UnsetEvent ().ShowMainEvent = false;
							foreach (var nev in ncategory.CorrectTreatment ().ViewItemCol) {
								if (evcopy.EventId () == nev.EventId ()) {
									hasEvent = true;
								}
							}
							if (!hasEvent) {
								ncategory.CorrectTreatment ().ViewItemCol.Add (evcopy);
							}
						}
					}
				}

				if (nevents.Categories == null)
					nevents.Categories = new CategoriesType ();

				nevents.Categories.CategoryCol.Add (ncategory);
			}

			return nevents;
		}

		/// <summary>
		/// Each drug-library category supplies its Value as the display name and its Key for the
		/// drug lookup. Each drug becomes a DrugEvent item whose Id is the ZalrevelDrug prefix plus
		/// the drug id, with administrations filled by InitializeDrugAdmins.
		/// </summary>
		private void LoadDrugEvents ()
		{
			var events = CreateEventView ("");
			events.Categories = new CategoriesType ();

			foreach (var cat in DrugLib.DrugList.get ().getCategoryNames()) {
				var cgr = new CategoryType ();

				cgr.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType(cat.Value);
				cgr.SetCorrectTreatment(CreateViewItems (""));
				events.Categories.CategoryCol.Add (cgr);

				foreach (var drug in DrugLib.DrugList.get ().getDrugsByCategory (cat.Key)) {
					var ev = new AnyViewItemType ();
					ev.DrugEvent = new DrugEventType ();
					ev.DrugEvent.Id = IdPrefix.ZalrevelDrug + drug.getId ();
					InitializeDrugAdmins (ev.DrugEvent);
					cgr.CorrectTreatment ().ViewItemCol.Add (ev);
				}
			}

			DrugsList = GetEventTypeList (events);
		}

		/// <summary>
		/// Adds one DrugAdminType for each distinct non-negative route of the drug, leaving routes
		/// already present (matched by route string) untouched. Nothing happens for a null event or
		/// an Id that FindDrug cannot resolve.
		/// </summary>
		public static void InitializeDrugAdmins (DrugEventType drugEvent)
		{
			if (drugEvent == null)
				return;

			UnitValue    weight  = null;

			var unitWeight = new UnitValue (1, new Unit (new UnitElement (UnitEnum.UnitEnum_Kilogram, UnitPrefixEnum.UnitPrefixEnum_None, 1)));

			var drug = FindDrug (drugEvent.Id);
			if (drug == null)
				return;

			var adminRouteList = drug.getAdminRoutes ().Distinct ().Where(r => (int)r >= 0).ToList();

			foreach (var route in adminRouteList) {
				var admin = drugEvent.DrugAdminCol.AsEnumerable ().FirstOrDefault (da => da.RouteEnumId == route.AdminTypeEnumToString());
				if (admin == null) {
					admin = new DrugAdminType ();
					if ((int) route < 0)
						admin.RouteEnumId = "";
					else
						admin.RouteEnumId = route.AdminTypeEnumToString ();
					// Only the route of the drug's default concentration starts included and
					// preselected.
					admin.IncludeInView = admin.PreselectInView = drug.getDefaultConcentration () != null && drug.getDefaultConcentration ().getRoute () == route;

					// An infusion-stop event keeps only the intravenous route, always included and
					// preselected, and marked as a stop.
					if (IdPrefix.IsDrugInfusionStopEvent(drugEvent.Id))
					{
						// Only Stop Infusion event for the IV Route
						if (route != AdminTypeEnum.AdminTypeEnum_Intravenous)
							continue;
						admin.IncludeInView = admin.PreselectInView = true;
						admin.StopAdmin = true;
					}

					// Uses the concentration for this route, falling back to the default
					// concentration; a route with neither gets no administration.
					var conc = drug.getConcentrations().FirstOrDefault(co => co.getRoute() == admin.RouteEnumId.AdminTypeEnumFromString());
					if (conc == null) {
						conc = drug.getDefaultConcentration ();
						if (conc == null)
							continue;
					}

					InitializeDrugSliders(ref admin, conc);

					admin.Concentration = InitializeDrugConcentration (conc);
					admin.DoseOrRate = InitializeDoseOrRate (conc, admin.IsInfusion());
					admin.VSIITmpDisplayName = InitializeDrugVitalSimData(admin, ResourcesManager.Instance.TryTranslateDrugId (drugEvent.Id), Tools.Translate(route));

					// The shared patient weight is set to 1 kg before the conversion factor is
					// computed.
					DrugAdminInfo.setPatientWeight (unitWeight);

					admin.DoseOrRate.ConversionFactorToISO = InitializeDrugConversionFactor (admin, conc);
					if (weight != null)
						DrugAdminInfo.setPatientWeight (weight);
					

					// Inserting at the route's index keeps administrations in route order. For
					// example, with an empty collection, if route A is skipped and route B has
					// index 1, then 1 > 0 and B is appended.
					var ind = adminRouteList.IndexOf (route);
					if (ind > drugEvent.DrugAdminCol.Count)
						drugEvent.DrugAdminCol.Add (admin);
					else
						drugEvent.DrugAdminCol.Insert (ind, admin);
				}
			}
		}

		/// <summary>
		/// Strips the ZalrevelDrug or ZalrevelInfusionStopDrug prefix and looks up the rest as a
		/// drug enum string; any other Id yields null.
		/// </summary>
		public static DrugLib.Drug FindDrug(string drugName)
		{
			// Check the Pkg prefix for an Zalrevel Item
			if (drugName.StartsWith (IdPrefix.ZalrevelDrug))
				drugName = drugName.Substring (IdPrefix.ZalrevelDrug.Length);
			else if (drugName.StartsWith (IdPrefix.ZalrevelInfusionStopDrug))
				drugName = drugName.Substring (IdPrefix.ZalrevelInfusionStopDrug.Length);
			else
				return null;

			var drug = DrugList.get ().getDrugFromDrugEnumString (drugName);
			return drug;
		}

		/// <summary>
		/// Builds an ordered adjustment list. For a weight-relative dose, DoseFirst or WeightFirst
		/// comes first and patient weight is shown. Dose and DoseRate follow in an order set by
		/// AdjustDividend. Infusions get only the first entry; for example, weight-relative with
		/// dividend gives [DoseFirst, Dose, DoseRate], and an infusion gets DoseFirst alone.
		/// </summary>
		public static void InitializeDrugSliders(ref DrugAdminType admin, Concentration conc)
		{
			var availableAdjustments = new List<DoseAdjustEnum>();

			if (conc.getDefaultValueIsRelativeWeight())
			{
				if (conc.getDefaultAdjustDividend())
				{
					availableAdjustments.Add(DoseAdjustEnum.DoseAdjustEnum_DoseFirst);
				}
				else
				{
					availableAdjustments.Add(DoseAdjustEnum.DoseAdjustEnum_WeightFirst);
				}
				admin.ShowPatientWeight = true;
			}

			if (conc.getDefaultAdjustDividend())
			{
				availableAdjustments.Add(DoseAdjustEnum.DoseAdjustEnum_Dose);
				availableAdjustments.Add(DoseAdjustEnum.DoseAdjustEnum_DoseRate);
			}
			else
			{
				availableAdjustments.Add(DoseAdjustEnum.DoseAdjustEnum_DoseRate);
				availableAdjustments.Add(DoseAdjustEnum.DoseAdjustEnum_Dose);
			}

			if (availableAdjustments.Count > 0)
			{
				if (admin.IsInfusion())
					admin.AllowAdjustingCol.Add(availableAdjustments.First());
				else
				{
					foreach (var adjust in availableAdjustments)
						admin.AllowAdjustingCol.Add(adjust);
				}
			}
		}

		/// <summary>
		/// A null or empty divisor unit is replaced by the DrugEventAppearanceViewModel_dose
		/// resource string.
		/// </summary>
		static DrugConcentrationType InitializeDrugConcentration(Concentration conc)
		{
			var concentration = new DrugConcentrationType();
			concentration.ConcentrationValue = conc.getValue();
			concentration.DividendUnit = conc.getConcentrationUnitDividend();
			concentration.DivisorUnit = conc.getConcentrationUnitDivisor();
			if (string.IsNullOrEmpty(concentration.DivisorUnit))
				concentration.DivisorUnit = AppResources.DrugEventAppearanceViewModel_dose;

			return concentration;
		}

		/// <summary>
		/// MinValue is filled from the dose increment; the rate time unit is set only for
		/// infusions.
		/// </summary>
		static DrugDoseOrRateType InitializeDoseOrRate(Concentration conc, bool isInfusion)
		{
			var doseOrRate = new DrugDoseOrRateType();
			doseOrRate.DefaultValue = conc.getDefaultDose();
			doseOrRate.DisplayDecimals = conc.getDoseDecimals();
			doseOrRate.MinValue = conc.getDoseIncrement();
			doseOrRate.MaxValue = conc.getMaxDose();
			doseOrRate.IsRelativePatientWeight = conc.getDefaultValueIsRelativeWeight();
			if (isInfusion)
			{
				doseOrRate.InfusionRateUnit = conc.getRateTimeUnitName();
			}

			return doseOrRate;
		}

		/// <summary>
		/// Stop administrations are named "drug, route". Others append the default value and
		/// dividend unit, and infusions add "/rate unit", for example "Name, Route, 5 mg/h".
		/// </summary>
		private static string InitializeDrugVitalSimData(DrugAdminType admin, string drugName, string routeName)
		{
			var name = $"{drugName}, {routeName}";

			if (admin.IsValidStopAdmin && admin.StopAdmin)
				return name;

			name += $", {admin.DoseOrRate.DefaultValue} {admin.Concentration.DividendUnit}";

			if (admin.IsInfusion())
				name += $"/{admin.DoseOrRate.InfusionRateUnit}";


			return name;
		}

		/// <summary>
		/// Returns the normalized value divided by the raw value of the default dose or rate, for
		/// example 5 normalizing to 0.005 gives 0.001. It uses the rate unit for infusions and the
		/// dose unit otherwise.
		/// </summary>
		private static double InitializeDrugConversionFactor(DrugAdminType admin, Concentration conc)
		{
			var unit = new UnitValue (admin.DoseOrRate.DefaultValue, conc.getUnitFromString (admin.IsInfusion () ? conc.getRateUnit ().toString () : conc.getDoseUnitName ()));
			unit = conc.normalizeUnit (unit);
			return unit.value / admin.DoseOrRate.DefaultValue;
		}

		/// <summary>
		/// The result is lazily evaluated, and All merges the two sequences with Union, which drops
		/// duplicates by default equality. A null view or null categories give an empty sequence.
		/// </summary>
		public static IEnumerable<AnyViewItemType> EnumerateEvents (EventViewType eventView, FindArg arg = FindArg.All)
		{
			var list = Enumerable.Empty<AnyViewItemType> ();
			if (eventView != null && eventView.Categories != null) {
				if (arg == FindArg.All || arg == FindArg.View)
					list = eventView.Categories.CategoryCol.SelectMany (v => v.IsValidCorrectTreatment() ? v.CorrectTreatment ().ViewItemCol : Enumerable.Empty<AnyViewItemType> ());
				if (arg == FindArg.All || arg == FindArg.Related)
					list = list.Union (eventView.Categories.CategoryCol.SelectMany (v => v.IsValidRelatedEvents() ? v.RelatedEvents ().ViewItemCol : Enumerable.Empty<AnyViewItemType> ()));
			}
			return list;
		}

		public static EventViewType CreateEventView (string name)
		{
			var nev = new EventViewType {
				DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType (name)
			};
			return nev;
		}

		/// <summary>
		/// A null name leaves DisplayName unset.
		/// </summary>
		public static ViewItemsType CreateViewItems (string name = null)
		{
			var nitems = new ViewItemsType ();
			if (name != null)
				nitems.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType (name);
			return nitems;
		}

		/// <summary>
		/// Flattens only the correct-treatment items of each category into a new list, which is
		/// empty for a null view or null categories.
		/// </summary>
		private List<AnyViewItemType> GetEventTypeList (EventViewType eventView)
		{
			List<AnyViewItemType> list = new List<AnyViewItemType> ();
			if (eventView == null || eventView.Categories == null)
				return list;

			foreach (CategoryType category in eventView.Categories.CategoryCol) {
				if (category.IsValidCorrectTreatment ()) {
					foreach (AnyViewItemType et in category.CorrectTreatment ().ViewItemCol) {
						list.Add(et);
					}
				}
			}
			return list;
		}
	}
}
