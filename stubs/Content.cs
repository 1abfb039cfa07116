// Stand-in for XNA 3.1's content pipeline (Microsoft.Xna.Framework.Content). An asset is the file
// RootDirectory/name.xnb under the program's own folder. Textures, models, effects and fonts are blank
// placeholders named after the asset; any other type is read from the file as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        Dictionary<string, object> loadedAssets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            RootDirectory = "";
        }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Loads an asset once; later calls with the same name give the same object until Unload.
        /// </summary>
        public T Load<T>(string assetName)
        {
            if (loadedAssets.ContainsKey(assetName))
                return (T)loadedAssets[assetName];

            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName + ".xnb").Replace('\\', '/');
            if (!File.Exists(path))
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found: " + path);

            object asset;
            if (typeof(T) == typeof(Model))
                asset = new Model(assetName);
            else if (typeof(T) == typeof(Effect))
                asset = new Effect();
            else if (typeof(T) == typeof(SpriteFont))
                asset = new SpriteFont();
            else if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(TextureCube))
            {
                Texture texture = (Texture)Activator.CreateInstance(typeof(T));
                texture.Name = assetName;
                asset = texture;
            }
            else
            {
                using (FileStream stream = File.OpenRead(path))
                    asset = new XmlSerializer(typeof(T)).Deserialize(stream);
            }

            loadedAssets[assetName] = asset;
            return (T)asset;
        }

        public void Unload()
        {
            loadedAssets.Clear();
        }
    }
}
