/*
 * Chooses the marker template for a point in a Telerik scatter series from the event id on the
 * point's GraphDataPoint. Templates are looked up by key in the series' own Resources, so each key
 * used here must be defined there. A missing id gets the ellipse template, and an id with no
 * BLSEventType member gets the rectangle template. Each listed event type gets its own template,
 * and Undefined shares the ellipse.
 */
using System;
using Telerik.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using System.Windows;
using DramevanPlayer.Model;
using static DramevanPlayer.Model.BLSEvent;

namespace DramevanPlayer.DataTemplateSelectors
{
    public class BlsEventTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Both casts assume the selector is attached only to a ScatterPointSeries of
            // ScatterDataPoints; anything else throws InvalidCastException.
            ScatterDataPoint dp = (ScatterDataPoint)item;
            ScatterPointSeries parent = (ScatterPointSeries)container;

            var dataItem = (GraphDataPoint)dp.DataItem;

            if (dataItem.Id == null)
            {
                return parent.Resources["ellipseTemplate"] as DataTemplate;
            }
          
            // Casting a number to an enum succeeds even when no member has that value, so values
            // with no member are sent to the rectangle template here.
            if(!Enum.IsDefined(typeof(BLSEventType), dataItem.Id.Value))
            {
                return parent.Resources["rectangleTemplate"] as DataTemplate;
            }

            var eventId = (BLSEventType)dataItem.Id.Value;

            switch(eventId)
            {
                case BLSEventType.Undefined:
                    // Undefined is drawn the same as a point with no id.
                    return parent.Resources["ellipseTemplate"] as DataTemplate;

                case BLSEventType.Shock:
                    return parent.Resources["shockTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_OKPad:
                    return parent.Resources["okpadTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_NotOKPad:
                    return parent.Resources["notokpadTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ShockAdvised:
                    return parent.Resources["shockAdvisedTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_NoShockAdvised:
                    return parent.Resources["noshockAdvisedTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_Error:
                    return parent.Resources["errorTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ShockGiven:
                    return parent.Resources["shockgivenTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_MotionStart:
                    return parent.Resources["motionartifactTemplate"] as DataTemplate;

                case BLSEventType.AED_ECG_NSR:
                    return parent.Resources["sinusTemplate"] as DataTemplate;

                case BLSEventType.AED_ECG_ASYSTOLE:
                    return parent.Resources["asystoleTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ECG_PEA:
                    return parent.Resources["peaTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ECG_VFIB:
                    return parent.Resources["vfTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ECG_VTFAST:
                    return parent.Resources["vtfastTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ECG_VTSLOW:
                    return parent.Resources["vtslowTemplate"] as DataTemplate;
                    
                case BLSEventType.AED_ECG_BRADYCARDIA:
                    return parent.Resources["bradyTemplate"] as DataTemplate;

                case BLSEventType.AED_ECG_SVT:
                    return parent.Resources["svtTemplate"] as DataTemplate;
                    
                // Any defined member not listed above gets no template. A missing resource key
                // also gives null through the as casts above.
                default:
                    return null;
            }            
        }
    }
}
