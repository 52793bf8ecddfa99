/*
 * Creates a single instance on first use that loads textures through its own ContentManager, hands
 * out list indices as image IDs and forwards draw calls to the SpriteBatch given to Init. Init
 * must run before any load or draw, because it creates the list and loads the debug square
 * texture. IDs stay valid only until UnloadAllTextures clears the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace WP7_Framework
{
    public class CTextureManager
    {                
        private static CTextureManager instance;
        private List<Texture2D> textures;
        private ContentManager contentManager;
        private SpriteBatch theSpriteBatch;
        private int m_nDebugSquareTexture;

        public static CTextureManager GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CTextureManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Range-checked lookup that returns null for a bad index; the Draw overloads index the
        /// list directly and throw instead.
        /// </summary>
        public Texture2D GetTexture(int index)
        {
            if (index >= 0 && index <= textures.Count - 1)
            {
                return textures[index];
            }
            return null;
        }

        private CTextureManager()
        {            
        }

        public ContentManager GetContentManager()
        {
            return contentManager;
        }

        public void Init(Game theGame, SpriteBatch spriteBatch)
        {            
            textures       = new List<Texture2D>();            
            contentManager = new ContentManager(theGame.Services, "Content");
            theSpriteBatch = spriteBatch;
            m_nDebugSquareTexture = LoadTexture("debugSquare");
        }

        /// <summary>
        /// A repeated load of an asset name returns the index found by a linear scan instead of
        /// adding a second entry.
        /// </summary>
        public int LoadTexture(String assetName)
        {
            int nSize = textures.Count;
            for (int i = 0; i < nSize; ++i)
            {
                if (textures[i].Name == assetName)
                    return i;
            }

            var texture = contentManager.Load<Texture2D>(assetName);
            // The name is stored on the texture so that the scan above can match it later.
            texture.Name = assetName;

            textures.Add(texture);

            return textures.Count - 1;
        }

        public void UnloadAllTextures()
        {
            // Only the index list is emptied; the ContentManager is not unloaded, so reloading a
            // name gets its cached asset back under a new index.
            textures.Clear();
        }

        public void Draw(int ImageID, Rectangle rDestRect, Rectangle rSourceRect, Color cColor, float fRotation, Vector2 origin, SpriteEffects sFX, float fLayer)
        {            
            theSpriteBatch.Draw(textures[ImageID], rDestRect, rSourceRect, cColor, fRotation, origin, sFX, fLayer);
        }

        public void Draw(int ImageID, Vector2 vPosition, Rectangle rSourceRect, Color cColor, float fRotation, Vector2 origin, float fScale, SpriteEffects sFX, float fLayer)
        {
            theSpriteBatch.Draw(textures[ImageID], vPosition, rSourceRect, cColor, fRotation, origin, fScale, sFX, fLayer);
        }

        public void Draw(int ImageID, Vector2 position, Rectangle sourceRect, Color color, float rotation, Vector2 origin, float scale, float layer)
        {            
            theSpriteBatch.Draw(textures[ImageID], position, sourceRect, color, rotation, origin, scale, SpriteEffects.None, layer);
        }

        public void Draw(int ImageID, Vector2 vPosition, Rectangle rSourceRect)
        {
            theSpriteBatch.Draw(textures[ImageID], vPosition, rSourceRect, Color.White);             
        }

        public void Draw(int nImageID, Rectangle rDestinationRect, Color cColor)
        {
            theSpriteBatch.Draw(textures[nImageID], rDestinationRect, cColor);
        }

        /// <summary>
        /// Parameters arrive source-first, but SpriteBatch takes the destination first, so the
        /// order is swapped here.
        /// </summary>
        public void Draw(int nImageID, Rectangle rSourceRect, Rectangle rDestinationRect, Color cColor)
        {
            theSpriteBatch.Draw(textures[nImageID], rDestinationRect, rSourceRect, cColor);
        }

        /// <summary>
        /// Fills a rectangle with the debug square texture tinted by the colour, as the credits
        /// screen does for its dimming overlay.
        /// </summary>
        public void DrawDebugSquare(Rectangle rDestinationRect, Color cColor)
        {
            theSpriteBatch.Draw(textures[m_nDebugSquareTexture], rDestinationRect, cColor);
        }
    }
}
