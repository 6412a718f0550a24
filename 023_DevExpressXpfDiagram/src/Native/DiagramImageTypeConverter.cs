/*
 * Converts strings, Uris, byte arrays and streams into image values for diagram properties.
 * Non-empty strings and Uris become Uris, and relative ones are resolved against the XAML
 * document's base URI, or the application's pack root when that base is missing. Byte arrays and
 * streams are decoded at once into bitmap frames. Converting back to a string is reported as
 * possible but is left to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Diagram.Native {
    public class DiagramImageTypeConverter : TypeConverter {
        private const string ApplicationBase = "application://";
     
        /// <summary>
        /// This is the pack URI for the application root, built once and used as the base when no
        /// absolute base URI is known.
        /// </summary>
        static readonly Uri packAppBaseUri = PackUriHelper.Create(new Uri(ApplicationBase));

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if(sourceType == typeof(string) ||
                sourceType == typeof(Uri) ||
                sourceType == typeof(byte[]) ||
                sourceType == typeof(Stream)) {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if(destinationType == typeof(string)) {
                // With no context or instance, the answer is true. With an instance that is not an
                // ImageSource, an ArgumentException is thrown rather than false returned.
                if(context == null || context.Instance == null) {
                    return true;
                }
                if(!(context.Instance is ImageSource)) {
                    throw new ArgumentException();
                }
                return context.Instance is ImageSource;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Only called with a Uri or a non-empty string. A Uri is returned unchanged, and an
        /// absolute string, or any string without a context or IUriContext service, is returned as
        /// built.
        /// </summary>
        Uri GetUriFromUriContext(ITypeDescriptorContext context, object value) {
            Uri uri = value as Uri;
            if(uri != null)
                return uri;

            uri = new Uri((string)value, UriKind.RelativeOrAbsolute);
            if(uri.IsAbsoluteUri || context == null) {
                return uri;
            }

            var serviceProvider = (IUriContext)context.GetService(typeof(IUriContext));
            if(serviceProvider == null) {
                return uri;
            }

            // Example: "img/a.png" with BaseUri null resolves against the pack application root. A
            // relative BaseUri is first made absolute against that root, then the value is
            // resolved against it.
            Uri baseUri = null;
            if(serviceProvider.BaseUri == null) {
                baseUri = packAppBaseUri;
            } else {
                baseUri = serviceProvider.BaseUri;
                if(!baseUri.IsAbsoluteUri) {
                    baseUri = new Uri(packAppBaseUri, baseUri);
                }
            }
            return new Uri(baseUri, (string)value);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            // An empty string does not match here and falls through to the base converter.
            if((value is string && !string.IsNullOrEmpty((string)value)) || value is Uri) {
                return GetUriFromUriContext(context, value);
            }
            // BitmapCacheOption.OnLoad reads the whole image when the frame is created, so the
            // stream or array is not needed afterwards.
            if(value is byte[])
                return BitmapFrame.Create(new MemoryStream((byte[])value), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            if(value is Stream)
                return BitmapFrame.Create((Stream)value, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
