/*
 * Describes one level select entry: its names, draw offset, button, which of three keys it holds,
 * and how many collected keys unlock it. Every entry starts locked. SetStatus unlocks it once
 * enough keys are collected and never locks it again, and MenuEntryTouched tests a touch point
 * against a fixed 400 by 50 area at the position it is given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace WP7_Framework
{
    public struct TLevelSelectEntry
    {
        public void SetStatus(int nNumCollectedKeys)
        {
            // With 3 keys needed, 2 collected leaves the entry locked and 3 or more unlock it.
            // Because this is a struct, only the instance called is changed, so a copy taken from
            // a list must be stored back.
            if (nNumCollectedKeys >= m_nNumKeysToUnlock)
            {
                m_bLocked = false;
            }
        }
        public TLevelSelectEntry(string szEntryName, string szDisplayName, Vector2 vOffset, CButton cButton, int nNumToUnlock,
                                 bool bOne, bool bTwo, bool bThree)
        {
            m_szEntryName = szEntryName;
            m_szDisplayName = szDisplayName;
            m_vOffset = vOffset;
            m_cButton = cButton;
            m_nNumKeysToUnlock = nNumToUnlock;
            m_bKeyOne = bOne;
            m_bKeyTwo = bTwo;
            m_bKeyThree = bThree;
            m_bLocked = true;
        }
        public string m_szEntryName;
        public string m_szDisplayName;
        public Vector2 m_vOffset;
        public CButton m_cButton;
        public bool m_bKeyOne;
        public bool m_bKeyTwo;
        public bool m_bKeyThree;
        public int m_nNumKeysToUnlock;
        public bool m_bLocked;

        public bool MenuEntryTouched(Vector2 vTouchPoint, Vector2 vEntryPosition)
        {
            Rectangle button = new Rectangle((int)vEntryPosition.X, (int)vEntryPosition.Y, 400, 50);

            // The comparisons are strict, so edges miss: for an entry at (100, 200), touches at X
            // 101 to 499 hit, but X 100 or 500 do not.
            if (vTouchPoint.X > button.X && vTouchPoint.X < button.X + button.Width &&
                vTouchPoint.Y > button.Y && vTouchPoint.Y < button.Y + button.Height)
            {
                return true;
            }
            return false;
        }
    }
}
