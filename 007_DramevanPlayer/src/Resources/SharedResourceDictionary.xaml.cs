/*
 * Works as a ResourceDictionary that loads each source URI only once into a static cache keyed by
 * that URI. On each Source assignment it fills itself from the cached copy. Merged dictionaries
 * are rebuilt recursively as new dictionary objects, while the resource values themselves are
 * added as the same cached instances. As a result, every instance pointing at one URI shares those
 * resource objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace DramevanPlayer.Resources
{
    public class SharedResourceDictionary : ResourceDictionary
    {
        public static Dictionary<Uri, ResourceDictionary> _sharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        private Uri _sourceUri;
        /// <summary>
        /// The "new" modifier hides the base Source, so the base property is never assigned.
        /// Resources arrive here only through CopyInto.
        /// </summary>
        public new Uri Source
        {
            get
            {
                return _sourceUri;
            }
            set
            {
                _sourceUri = value;

                if (!_sharedDictionaries.ContainsKey(value))
                {
                    // Load shared dictionary
                    ResourceDictionary sharedDictionary = new ResourceDictionary();
                    Application.LoadComponent(sharedDictionary, value);

                    // Register shared dictionary
                    _sharedDictionaries.Add(value, sharedDictionary);
                }

                //  Similar dictionary replace original
                CopyInto(this, _sharedDictionaries[value]);
            }
        }

        private static void CopyInto(ResourceDictionary copy, ResourceDictionary original)
        {
            // Each nested merged dictionary is copied depth-first into a fresh dictionary, keeping
            // the same nesting structure as the cached original.
            foreach (ResourceDictionary d in original.MergedDictionaries)
            {
                var sub = new ResourceDictionary();
                CopyInto(sub, d);
                copy.MergedDictionaries.Add(sub);
            }

            foreach (DictionaryEntry e in original)
            {
                copy.Add(e.Key, e.Value);
            }
        }
    }
}
