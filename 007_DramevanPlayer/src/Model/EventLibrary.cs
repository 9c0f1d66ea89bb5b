/*
 * Builds the event and drug lists that the player offers, from a standard event library resource
 * and from the drug catalogue. The constructor deserializes the standard library and rewrites its
 * first event view so that each correct-treatment event with an unset event is followed by a copy
 * that hides the main event. It then flattens that view into EventsList. It also builds one
 * category per drug category, with a drug event per drug whose route admins are filled from the
 * drug's concentrations, and flattens those into DrugsList. The static helpers are public so other
 * code can initialise drug admins or walk event views in the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Dramevan.Shared;
using DrugLib;
using DrugEnumerations = Zalrevel.DrugFileLib.Enumerations;
using Zalrevel.ScenarioFileLib;
using LiquidTechnologies.Runtime.Net40;
using SimDesigner.DataModels;

namespace DramevanPlayer.Model
{
  public class EventLibrary : IEventLibrary
  {
    private ScenarioFile eventLibraryFileStandardEvents;

    private EventViewType StandardEvents { get; set; }
    public List<AnyViewItemType> EventsList { get; private set; }
    public List<AnyViewItemType> DrugsList { get; private set; }

    /// <summary>
    /// Serialization context passed to the scenario file when the embedded event library XML is
    /// read.
    /// </summary>
    private XmlSerializationContext _scenarioFileContext = new XmlSerializationContext();

    public EventLibrary()
    {
      // Order matters: LoadAllEvents reads StandardEvents, which only LoadEvents assigns;
      // LoadDrugEvents does not depend on either.
      LoadEvents();
      LoadAllEvents();
      LoadDrugEvents();
    }

    private void LoadEvents()
    {
      bool loadStandardLibrary = true;

      eventLibraryFileStandardEvents = new ScenarioFile();

      if (loadStandardLibrary)
      {
        eventLibraryFileStandardEvents.FromXmlStream(Application.GetResourceStream(new Uri("DramevanPlayer;component/Resources/Events/ZalrevelStandardEventLibrary.xml", UriKind.Relative)).Stream, _scenarioFileContext);
      }

      // Only the first event view of the library is used, and it is replaced by the rewritten copy
      // from AddUnsetEvents.
      StandardEvents = AddUnsetEvents(eventLibraryFileStandardEvents.EventViews.EventViewCol[0]);

      var composites = EnumerateEvents(StandardEvents, FindArg.View).Where(e => e.IsComposite());
      foreach (AnyViewItemType composite in composites)
      {
        var viewItems = composite.CompositeViewItem.ViewItems.ViewItemCol;
        // A composite whose sub-items have none with a valid, true IncludeInView flag is switched
        // to be shown as a simple event.
        if (!viewItems.Any(v => v.IsValidIncludeInView && v.IncludeInView))
        {
          composite.CompositeViewItem.ShowAsSimple = true;
        }
      }

      if (StandardEvents != null)
      {
        // Writes the rewritten view back so the in-memory scenario file matches StandardEvents.
        eventLibraryFileStandardEvents.EventViews.EventViewCol[0] = StandardEvents;
      }
      else
      {
        eventLibraryFileStandardEvents.EventViews = null;
      }
    }

    private void LoadAllEvents()
    {
      EventsList = new List<AnyViewItemType>();
      // Takes items from every view-items collection in each category, not only the
      // correct-treatment list, so EventsList can be wider than GetEventTypeList would give.
      foreach (var category in StandardEvents.Categories.CategoryCol)
      {
        foreach (var viewItems in category.ViewItemsCol)
        {
          EventsList.AddRange(viewItems.ViewItemCol);
        }
      }
    }

    //
    // Creates a copy of the provided event view in which every event that
    // has an unset event is followed by a copy that does not show the main
    // event. The events are grouped by the categories/correct treatments
    // they belong to.
    //
    private EventViewType AddUnsetEvents(EventViewType events)
    {
      // With no categories there is nothing to rewrite, and the input view itself is returned
      // rather than a copy.
      if (events.Categories == null)
      {
        return events;
      }

      var unsetEvents = CreateEventView("");
      foreach (var category in events.Categories.CategoryCol)
      {
        CategoryType unsetCategory = new CategoryType();

        if (category.DisplayName != null)
        {
          // The display name is cloned so edits to the new category do not reach the source
          // library.
          unsetCategory.DisplayName = (TranslatableStringType)category.DisplayName.Clone();
        }
        else
        {
          unsetCategory.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType("Correct treatment");
        }

        // Each new category gets a fresh, empty view-items list named "Correct treatment" before
        // the items are copied.
        unsetCategory.ViewItemsCol.Add(CreateViewItems("Correct treatment"));

        if (category.IsValidCorrectTreatment())
        {
          foreach (var unset in category.CorrectTreatment().ViewItemCol)
          {
            // The original item is added first, so the copy made below always lands directly after
            // it.
            unsetCategory.CorrectTreatment().ViewItemCol.Add(unset);

            if (unset.HasUnsetEvent())
            {
              bool dupe = false;

              // make a copy of the event
              AnyViewItemType unsetEvent = (AnyViewItemType)unset.Clone();

              // set the copy to not show the main event
              unsetEvent.UnsetEvent().ShowMainEvent = false;

              // check for dupes in the other events in the category
              foreach (var viewItem in unsetCategory.CorrectTreatment().ViewItemCol)
              {
                // The copy is checked against every item already in the new list, including the
                // original just added, by comparing EventId().
                if (unsetEvent.EventId() == viewItem.EventId())
                {
                  dupe = true;
                }
              }

              if (!dupe)
              {
                unsetCategory.CorrectTreatment().ViewItemCol.Add(unsetEvent);
              }
            }

          }
        }

        // Categories is created lazily, so a source with an empty category list yields a view
        // whose Categories stays null.
        if (unsetEvents.Categories == null)
        {
          unsetEvents.Categories = new CategoriesType();
        }
        unsetEvents.Categories.CategoryCol.Add(unsetCategory);
      }

      return unsetEvents;
    }

    private void LoadDrugEvents()
    {
      // The drug view is built from scratch; its empty name gives a display name made from an
      // empty string.
      var drugCollection = CreateEventView("");
      drugCollection.Categories = new CategoriesType();

      foreach (KeyValuePair<DrugEnumerations.DrugCategoryEnum, string> kvp in DrugList.get().getCategoryNames())
      {
        var drugCategory = new CategoryType();
        drugCategory.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType(kvp.Value);
        // Each drug category gets a correct-treatment list with an empty name, and its drugs are
        // added there.
        drugCategory.SetCorrectTreatment(CreateViewItems(""));

        drugCollection.Categories.CategoryCol.Add(drugCategory);

        foreach (Drug drug in DrugList.get().getDrugsByCategory(kvp.Key))
        {
          var drugEvent = new AnyViewItemType();

          drugEvent.DrugEvent = new DrugEventType();
          // The id is the drug prefix plus the drug id; FindDrug strips this prefix again when the
          // admins are filled in.
          drugEvent.DrugEvent.Id = IdPrefix.ZalrevelDrug + drug.getId();
          InitializeDrugAdmins(drugEvent.DrugEvent);

          drugCategory.CorrectTreatment().ViewItemCol.Add(drugEvent);
        }
      }

      // DrugsList holds the drug events of all categories, in category order, as one flat list.
      DrugsList = GetEventTypeList(drugCollection);
    } // function

    //
    // This static function does the work of initializing the
    // drugAdmins within the drugEvent
    //
    public static void InitializeDrugAdmins(DrugEventType drugEvent)
    {
      if (drugEvent != null)
      {
        // A fixed patient weight of value 1 is passed to DrugAdminInfo before each conversion
        // factor is computed.
        var demoWeight = new UnitValue(1d, new Unit(new UnitElement(DrugLib.Enumerations.UnitEnum.UnitEnum_Kilogram, DrugLib.Enumerations.UnitPrefixEnum.UnitPrefixEnum_Kilo, 1)));

        var drug = FindDrug(drugEvent.Id);
        if (drug != null)
        {

          //get all admin routes that are defined to our drugstream enum
          var Routes = drug.getAdminRoutes().Distinct().Where(r => (int)r >= 0).ToList();
          foreach (var route in Routes)
          {
            //find the existing if it exists
            DrugAdminType admin = drugEvent.DrugAdminCol.AsEnumerable().FirstOrDefault(da => da.RouteEnumId == DrugLib.Enumerations.EnumerationExtensions.AdminTypeEnumToString(route));
            if (admin == null)
            {
              admin = new DrugAdminType();
              if ((int)route < 0)
                admin.RouteEnumId = "";
              else
                admin.RouteEnumId = DrugLib.Enumerations.EnumerationExtensions.AdminTypeEnumToString(route);
              // An admin is shown and preselected only for the route of the drug's default
              // concentration.
              admin.IncludeInView = admin.PreselectInView = drug.getDefaultConcentration() != null && drug.getDefaultConcentration().getRoute() == route;

              if (IdPrefix.IsDrugInfusionStopEvent(drugEvent.Id))
              {
                // For an infusion-stop event only the intravenous route is kept, and it is always
                // shown, preselected and marked as a stop.
                if (route != DrugLib.Enumerations.AdminTypeEnum.AdminTypeEnum_Intravenous)
                  continue;
                admin.IncludeInView = admin.PreselectInView = true;
                admin.StopAdmin = true;
              }

              var conc = drug.getConcentrations().FirstOrDefault(co => co.getRoute() == DrugLib.Enumerations.EnumerationExtensions.AdminTypeEnumFromString(admin.RouteEnumId));
              // If no concentration matches the route, the default one is used; with neither, the
              // route gets no admin at all.
              if (conc == null) // try again with the default concentration
              {
                conc = drug.getDefaultConcentration();
                if (conc == null)
                  continue;
              }

              //Logic to set Slider Controls based on the enums in the DrugStream
              InitializeDrugSliders(ref admin, conc);
              admin.Concentration = InitializeDrugConcentration(conc);
              admin.DoseOrRate = InitializeDoseOrRate(conc, admin.IsInfusion());
              admin.VSIITmpDisplayName = InitializeDrugVitalSimData(admin, ResourcesManager.Instance.TryTranslateDrugId(drugEvent.Id), Tools.Translate(route));

              // The weight is set on DrugAdminInfo before InitializeDrugConversionFactor is
              // called.
              DrugAdminInfo.setPatientWeight(demoWeight);
              admin.DoseOrRate.ConversionFactorToISO = InitializeDrugConversionFactor(admin, conc);

              var index = Routes.IndexOf(route);
              // Routes.IndexOf keeps the catalogue's route order. Example: routes A, B, C where A
              // is skipped; B has index 1 with an empty list, so 1 > 0 and it is appended, and C,
              // at index 2 with count 1, is appended too.
              if (index > drugEvent.DrugAdminCol.Count)
              {
                drugEvent.DrugAdminCol.Add(admin);
              }
              else
              {
                drugEvent.DrugAdminCol.Insert(index, admin);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns null for ids with neither drug prefix; otherwise the prefix is removed and the rest
    /// is looked up as a drug enum string.
    /// </summary>
    public static Drug FindDrug(string drugName)
    {
      if (drugName.StartsWith(IdPrefix.ZalrevelDrug))
      {
        drugName = drugName.Substring(IdPrefix.ZalrevelDrug.Length);
      }
      else if (drugName.StartsWith(IdPrefix.ZalrevelInfusionStopDrug))
      {
        drugName = drugName.Substring(IdPrefix.ZalrevelInfusionStopDrug.Length);
      }
      else
      {
        return null;
      }

      Drug drug = DrugList.get().getDrugFromDrugEnumString(drugName);
      return drug;
    }

    /// <summary>
    /// Fills AllowAdjustingCol from the concentration's flags; for infusions only the first entry
    /// of the built list is kept.
    /// </summary>
    public static void InitializeDrugSliders(ref DrugAdminType admin, Concentration conc)
    {
      var allowAdjust = new List<Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum>();

      // Weight-relative doses put a value adjustment first and turn on the patient weight.
      // Example: relative weight with dividend adjustment gives DividendValue, DividendUnit,
      // DivisorUnit, and an infusion keeps only DividendValue.
      if (conc.getDefaultValueIsRelativeWeight())
      {
        if (conc.getDefaultAdjustDividend())
        {
          allowAdjust.Add(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendValue);
        }
        else
        {
          allowAdjust.Add(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorValue);
        }

        admin.ShowPatientWeight = true;
      }

      // The unit order follows the dividend flag, which decides the first entry when no value
      // adjustment was added.
      if (conc.getDefaultAdjustDividend())
      {
        allowAdjust.Add(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendUnit);
        allowAdjust.Add(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorUnit);
      }
      else
      {
        allowAdjust.Add(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DivisorUnit);
        allowAdjust.Add(Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum.DividendUnit);
      }

      if (allowAdjust.Count > 0)
      {
        if (admin.IsInfusion())
        {
          admin.AllowAdjustingCol.Add(allowAdjust.First());
        }
        else
        {
          foreach (Zalrevel.ScenarioFileLib.Enumerations.DoseAdjustEnum curItem in allowAdjust)
          {
            admin.AllowAdjustingCol.Add(curItem);
          }
        }
      }
    }

    private static DrugConcentrationType InitializeDrugConcentration(Concentration conc)
    {
      var concentration = new DrugConcentrationType();
      concentration.ConcentrationValue = conc.getValue();
      concentration.DividendUnit = conc.getConcentrationUnitDividend();
      concentration.DivisorUnit = conc.getConcentrationUnitDivisor();

      if (string.IsNullOrEmpty(concentration.DivisorUnit))
      {
        // An empty divisor unit is replaced by the localized "dose" resource string.
        concentration.DivisorUnit = Dramevan.Shared.AppResources.DrugEventAppearanceViewModel_dose;
      }

      return concentration;
    }

    private static DrugDoseOrRateType InitializeDoseOrRate(Concentration conc, bool isInfusion)
    {

      var doseOrRate = new DrugDoseOrRateType();
      doseOrRate.DefaultValue = conc.getDefaultDose();
      doseOrRate.DisplayDecimals = conc.getDoseDecimals();
      // MinValue takes the concentration's dose increment, not a separate minimum.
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
    /// Builds a display string. Example: a stop admin gives "Name, Route", while an infusion gives
    /// "Name, Route, 5 mg/h" from the default value, dividend unit and rate unit.
    /// </summary>
    private static string InitializeDrugVitalSimData(DrugAdminType admin, string drugName, string routeName)
    {
      var result = string.Format("{0}, {1}", drugName, routeName);
      if (admin.IsValidStopAdmin && admin.StopAdmin == true)
      {
        return result;
      }

      result += string.Format(", {0} {1}", admin.DoseOrRate.DefaultValue, admin.Concentration.DividendUnit);

      if (admin.IsInfusion())
      {
        result += string.Format("/{0}", admin.DoseOrRate.InfusionRateUnit);
      }

      return result;
    }

    private static double InitializeDrugConversionFactor(DrugAdminType admin, Concentration conc)
    {
      // The default value is given the rate unit for infusions, or the dose unit otherwise, and
      // then normalized.
      var toStdFactor = new UnitValue(admin.DoseOrRate.DefaultValue, conc.getUnitFromString(admin.IsInfusion() ? conc.getRateUnit().toString() : conc.getDoseUnitName()));
      toStdFactor = conc.normalizeUnit(toStdFactor);
      // The factor is the normalized value over the default value. Example: a default of 5 that
      // normalizes to 0.005 gives 0.001. A zero default divides a double by zero, which gives NaN
      // or infinity rather than an exception.
      return toStdFactor.value / admin.DoseOrRate.DefaultValue;
    }

    /// <summary>
    /// Chooses which lists EnumerateEvents reads: the correct-treatment lists, the related-event
    /// lists, or both.
    /// </summary>
    public enum FindArg
    {
      View,
      Related,
      All,
    }

    public static IEnumerable<AnyViewItemType> EnumerateEvents(EventViewType eventView, FindArg arg = FindArg.All)
    {
      IEnumerable<AnyViewItemType> enumerable = Enumerable.Empty<AnyViewItemType>();

      if (eventView != null && eventView.Categories != null)
      {
        if (arg == FindArg.All || arg == FindArg.View)
        {
          // Categories without a valid correct-treatment list add nothing instead of failing.
          enumerable = eventView.Categories.CategoryCol.SelectMany(v => v.IsValidCorrectTreatment() ? v.CorrectTreatment().ViewItemCol : Enumerable.Empty<AnyViewItemType>());
        }

        if (arg == FindArg.All || arg == FindArg.Related)
        {
          // Union drops items that are already in the correct-treatment part, so an event listed
          // in both appears once.
          enumerable = enumerable.Union(eventView.Categories.CategoryCol.SelectMany(v => v.IsValidRelatedEvents() == true ? v.RelatedEvents().ViewItemCol : Enumerable.Empty<AnyViewItemType>()));
        }
      }

      // The result is a deferred LINQ query, so it reads the collections as they are when it is
      // enumerated.
      return enumerable;
    }

    public static EventViewType CreateEventView(string name)
    {
      var eventView = new EventViewType();
      eventView.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType(name);

      return eventView;
    }

    public static ViewItemsType CreateViewItems(string name = null)
    {
      var viewItems = new ViewItemsType();

      // With a null name no display name is set; an empty string still creates one.
      if (name != null)
      {
        viewItems.DisplayName = ResourcesManager.Instance.CreateDefaultTranslatableStringType(name);
      }

      return viewItems;
    }

    /// <summary>
    /// Flattens the correct-treatment lists in category order; a null view or null categories gives
    /// an empty list.
    /// </summary>
    private List<AnyViewItemType> GetEventTypeList(EventViewType eventView)
    {
      var list = new List<AnyViewItemType>();
      if (eventView == null || eventView.Categories == null)
      {
        return list;
      }

      foreach (var category in eventView.Categories.CategoryCol)
      {
        if (!category.IsValidCorrectTreatment())
        {
          continue;
        }

        foreach (var item in category.CorrectTreatment().ViewItemCol)
        {
          list.Add(item);
        }
      }

      return list;
    }
  } // class
} // namespace
