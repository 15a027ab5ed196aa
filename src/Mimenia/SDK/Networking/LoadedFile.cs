using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Mimenia.SDK.Networking
{
    /// <summary>
    /// A file downloaded into the device's storage, known by its checksum.
    /// </summary>
    [Serializable]
    public class LoadedFile
    {
        public string Checksum;
        [Tooltip("Путь к файлу в хранилище")]
        public string Path;

        private Texture2D texture;

        /// <summary>
        /// The file as an image, made once (art is a blank placeholder here).
        /// </summary>
        public Task<Texture2D> GetTextureAsync()
        {
            if (texture == null) texture = new Texture2D(1, 1) { name = Path };
            return Task.FromResult(texture);
        }
    }
}
