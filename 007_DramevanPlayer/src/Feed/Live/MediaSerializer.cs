/*
 * Builds a SharpSerializer in size-optimized binary mode whose type-name converter rewrites
 * assembly names in incoming type names, so that serialized types resolve against the local
 * assemblies. Create is the entry point. ConvertToType rewrites a name before handing it to the
 * standard TypeNameConverter, while ConvertToTypeName delegates unchanged.
 */
using System;
using System.Reflection;
using Polenter.Serialization;
using Polenter.Serialization.Advanced;
using Polenter.Serialization.Advanced.Serializing;

namespace DramevanPlayer.Feed.Live
{
	public class MediaSerializer : ITypeNameConverter
	{
        /// <summary>
        /// Assembly display strings used as the replacement text in ConvertToType.
        /// </summary>
        protected static String _mediaAssembly  = typeof(System.Windows.Media.MediaStreamDescription).Assembly.ToString();
        protected static String _playerAssembly = typeof(System.Windows.Media._MediaStreamDescription).Assembly.ToString();

		/// <summary>
		/// These flags match the settings below: version and public key token are kept, and culture
		/// is dropped.
		/// </summary>
		protected ITypeNameConverter _converter = new TypeNameConverter(true, false, true);

		public Type ConvertToType(String typeName)
		{
			if (String.IsNullOrEmpty(typeName))
				return null;
			
			String converted = String.Empty;
			// A name that contains "Dramevan.Web" has that text replaced with the player
			// assembly's name.
			if (typeName.Contains("Dramevan.Web"))
			{
				converted = typeName.Replace("Dramevan.Web", _playerAssembly);
			}
			
			// This test runs after the "Dramevan.Web" one and, when both match, its result wins.
			if (typeName.Contains("mParsers"))
			{
				// Within "mParsers" names, only _MediaStreamDescription maps to the player
				// assembly; any other type maps to the media assembly that holds
				// MediaStreamDescription.
				if (typeName.Contains("System.Windows.Media._MediaStreamDescription"))
				{
					converted = typeName.Replace("mParsers", _playerAssembly);
				}
				else
				{
					converted = typeName.Replace("mParsers", _mediaAssembly);
				}
			}
            
            if (String.IsNullOrEmpty(converted))
            {
                // Names that match neither pattern pass through unchanged.
                converted = typeName;
            }

            Type mType = this._converter.ConvertToType(converted);

			return mType;
		}

        public String ConvertToTypeName(Type type)
        {
            String typeName = this._converter.ConvertToTypeName(type);
            return typeName;		
        }

        protected SharpSerializer _CreateSerializer()
        {
            var settings = new SharpSerializerBinarySettings();
            settings.Mode = BinarySerializationMode.SizeOptimized;
            settings.IncludeCultureInTypeName = false;
            settings.IncludeAssemblyVersionInTypeName = true;
            settings.IncludePublicKeyTokenInTypeName = true;
           
            // This instance becomes the serializer's converter, so the rewriting applies during
            // deserialization.
            settings.AdvancedSettings.TypeNameConverter = this;

            return new SharpSerializer(settings);
        }

        public static SharpSerializer Create()
        {
            MediaSerializer reSolver = new MediaSerializer();
            return reSolver._CreateSerializer();
        }
	}
}
