// Stand-in for Unity.Configuration: reads <unity><alias alias type/><container><register type mapTo name>
// <lifetime type/></register></container></unity> and registers each mapping in a container. Lifetime types are
// "singleton", "transient", "perthread", "external" or a LifetimeManager type name.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity.Configuration
{
    public class UnityConfigurationSection : ConfigurationSection
    {
        private XElement _xml;

        protected override void DeserializeSection(XmlReader reader)
        {
            _xml = XElement.Load(reader);
        }

        public IUnityContainer Configure(IUnityContainer container) => Configure(container, "");

        public IUnityContainer Configure(IUnityContainer container, string containerName)
        {
            var ns = _xml.Name.Namespace;
            var aliases = _xml.Elements(ns + "alias").ToDictionary(a => (string)a.Attribute("alias"), a => (string)a.Attribute("type"));
            var element = _xml.Elements(ns + "container").FirstOrDefault(c => ((string)c.Attribute("name") ?? "") == (containerName ?? ""));
            if (element == null) return container;
            // Only alias elements and register elements with an optional lifetime are read;
            // namespace, assembly and injection elements such as constructor or property are
            // ignored here, unlike Unity's configuration section, which applies them.
            foreach (var register in element.Elements(ns + "register"))
            {
                var from = FindType((string)register.Attribute("type"), aliases);
                var to = FindType((string)register.Attribute("mapTo") ?? (string)register.Attribute("type"), aliases);
                var lifetimeType = (string)register.Element(ns + "lifetime")?.Attribute("type");
                container.RegisterType(from, to, (string)register.Attribute("name"), Lifetime(lifetimeType, aliases));
            }
            return container;
        }

        private static ITypeLifetimeManager Lifetime(string name, Dictionary<string, string> aliases)
        {
            switch (name)
            {
                case null: case "": case "transient": return new TransientLifetimeManager();
                case "singleton": return new ContainerControlledLifetimeManager();
                case "perthread": return new PerThreadLifetimeManager();
                case "external": return new ExternallyControlledLifetimeManager();
                default: return (ITypeLifetimeManager)Activator.CreateInstance(FindType(name, aliases));
            }
        }

        /// <summary>An alias, an assembly-qualified name, or a full name in any loaded assembly.</summary>
        private static Type FindType(string name, Dictionary<string, string> aliases)
        {
            if (aliases.TryGetValue(name, out var aliased)) name = aliased;
            var type = Type.GetType(name)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name.Split(',')[0].Trim())).FirstOrDefault(t => t != null);
            return type ?? throw new ConfigurationErrorsException("Unity: unknown type " + name);
        }
    }
}
