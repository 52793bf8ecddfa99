/*
 * Represents one map tile that draws a background piece and an optional overlay piece from the
 * same texture into its destination rectangle. Draw renders the background when
 * m_bRenderBackgroundTile is set, which the constructor defaults to true. It then draws the
 * overlay, mirrored horizontally when m_bRenderFlipped is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WP7_Framework
{
    class CTileObject : IBaseObject
    {
        public Rectangle m_rSourceRect;
        public Rectangle m_rOverlayRect;
        public bool m_bIsCollidable;
        public bool m_bRenderFlipped;
        public Vector2 m_vOrigin;
        public bool m_bRenderBackgroundTile;

        public CTileObject(int nImageID, Color cColor)
        {
            m_nImage = nImageID;
            m_cColor = cColor;

            m_nDrawLayer = 0;

            m_eObjectType = EObjectType.OBJECT_TILE;
            m_vOrigin = new Vector2(0, 0);

            m_bRenderBackgroundTile = true;
        }

        public override void Draw()
        {
            if (m_bRenderBackgroundTile)
            {
                CTextureManager.GetInstance.Draw(m_nImage, m_rSourceRect, m_rDestinationRect, m_cColor);
            }

            // An overlay whose X and Y are both zero counts as absent; a default Rectangle has
            // both at zero, so no overlay draws until one is assigned.
            if ((m_rOverlayRect.X != 0) || (m_rOverlayRect.Y != 0))
            {
                if (m_bRenderFlipped)
                {
                    CTextureManager.GetInstance.Draw(m_nImage, m_rDestinationRect, m_rOverlayRect, m_cColor, 0.0f, m_vOrigin, SpriteEffects.FlipHorizontally, 0.0f);
                }
                else
                {
                    CTextureManager.GetInstance.Draw(m_nImage, m_rOverlayRect, m_rDestinationRect, m_cColor);
                }
            }
        }
    }
}
