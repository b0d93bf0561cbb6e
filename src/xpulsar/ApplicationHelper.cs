/*
 * Declares two small contracts: an injector that receives a service of any reference type
 * (contravariant, so an injector for a base type also serves derived types), and an awaitable
 * image service that resizes raw image bytes to a given width and height and reports an image's
 * bounds from its path.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json;
using PCLStorage;
using xpulsar.ListViewPerformance;
using xpulsar.Models;
using xpulsar.Util;
using xpulsar.ViewModels;
using Xamarin.Forms;

namespace xpulsar {
    public interface IInjector<in T> where T : class {
        void Inject(T service);
    }

    public interface IImageService {
        Task<Byte[]> ResizeImage(byte[] imageData, float width, float height);
        Task<Size> GetImageBounds(string imagePath);
    }
}
