using Microsoft.Xna.Framework;

namespace WP7_Framework
{
    /// <summary>
    /// An icon of the HUD, drawn at its place on the screen: lit when turned on, dark when not
    /// </summary>
    public class CHudObject : IBaseObject
    {
        /// <summary>
        /// The part of the shared image that holds this icon.
        /// </summary>
        private Rectangle m_rSourceRect;
        private bool m_bTurnedOn;

        public bool TurnedOn
        {
            get { return m_bTurnedOn; }
            set { m_bTurnedOn = value; }
        }

        public CHudObject(int nImageID, Color cColor, Rectangle rSource, Rectangle rDestination)
        {
            m_nImage = nImageID;
            m_cColor = cColor;
            m_rSourceRect = rSource;
            m_rDestinationRect = rDestination;
            m_cTextureManager = CTextureManager.GetInstance;
        }

        public override void Draw()
        {
            // An icon that is off is drawn in black, keeping its shape but not its colour.
            m_cTextureManager.Draw(m_nImage, m_rSourceRect, m_rDestinationRect, m_bTurnedOn ? m_cColor : Color.Black);
        }
    }
}
