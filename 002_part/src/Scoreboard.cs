/*
 * Holds the scoreboard's text meshes and the drawer shown for events such as break point or deuce.
 * Setting drawer restyles the drawer sprite and text colour, and pointComplete starts the hide
 * countdown when a drawer is set. The deuce count and the shown flags are reset each game and each
 * point.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[System.Serializable]
public class Scoreboard : MonoBehaviour
{
        //enum
        [Serializable]
        public enum DrawerType
        {
            none,
            breakPoint,
            setPoint,
            matchPoint,
            tieBreak,
            speedDrawer,
            deuceDrawer
        }

        //data - game
        public Renderer server1;
        public tk2dTextMesh name1;
        public tk2dTextMesh games1;
        public tk2dTextMesh sets1;
        public tk2dTextMesh points1;

        public Renderer server2;
        public tk2dTextMesh name2;
        public tk2dTextMesh games2;
        public tk2dTextMesh sets2;
        public tk2dTextMesh points2;

        //data - drawer event
        public readonly Scoreboard.DrawerType none = Scoreboard.DrawerType.none;
        public readonly Scoreboard.DrawerType breakPoint = Scoreboard.DrawerType.breakPoint;
        public readonly Scoreboard.DrawerType setPoint = Scoreboard.DrawerType.setPoint;
        public readonly Scoreboard.DrawerType matchPoint = Scoreboard.DrawerType.matchPoint;
        public readonly Scoreboard.DrawerType tieBreak = Scoreboard.DrawerType.tieBreak;
        public readonly Scoreboard.DrawerType speedDrawer = Scoreboard.DrawerType.speedDrawer;
        public readonly Scoreboard.DrawerType deuceDrawer = Scoreboard.DrawerType.deuceDrawer;

        public tk2dSprite drawerSprite;
        public tk2dTextMesh drawerText;
        public Vector3 initialPosition;
        public Vector3 drawnOutPosition;
        Scoreboard.DrawerType _drawer;

        public bool hideDrawer;
        public double drawerCountdown;

        public bool shownServeSpeed;
        public bool checkForBreak;
        public int numDeuces;
        public bool shownNumDeuces;

        /// <summary>
        /// numDeuces starts at 1, the same value gameComplete restores.
        /// </summary>
        public Scoreboard()
        {
                this.numDeuces = 1;
        }
        /// <summary>
        /// White drawer sprite with red text; redDrawer is the reverse.
        /// </summary>
        private void whiteDrawer()
        {
            this.drawerSprite.SetSprite("whiteDrawer");
            this.drawerText.color = Color.red;
        }

        private void redDrawer()
        {
            this.drawerSprite.SetSprite("redDrawer");
            this.drawerText.color = Color.white;
        }

        public virtual Scoreboard.DrawerType drawer {
            get {
                return this._drawer;
            } 
            // tieBreak and breakPoint pick the white drawer, and none leaves the sprite and colour
            // as they were. Any other value, such as matchPoint or deuceDrawer, picks the red
            // drawer. The stored value changes in every case.
            set {
                this._drawer = value;
                Scoreboard.DrawerType drawerType = this._drawer;
                if (drawerType != Scoreboard.DrawerType.tieBreak && drawerType != Scoreboard.DrawerType.breakPoint)
                {
                    if (drawerType == Scoreboard.DrawerType.none)
                    {
                        return;
                    }
                    else
                    {
                        this.redDrawer();
                    }
                }
                else
                {
                    this.whiteDrawer();
                }
            }
        }

        /// <summary>
        /// checkForBreak is set after every point, but the 0.2 hide countdown starts only when
        /// drawer is not none.
        /// </summary>
        public virtual void pointComplete()
        {
                this.checkForBreak = true;
                if (this.drawer != Scoreboard.DrawerType.none)
                {
                        this.drawerCountdown = 0.2f;
                        this.hideDrawer = true;
                }
        }

        /// <summary>
        /// Clears both shown flags at the start of each point.
        /// </summary>
        public virtual void startPoint()
        {
                this.shownServeSpeed = false;
                this.shownNumDeuces = false;
        }

        public virtual void notifyDeuces(int deuces)
        {
                this.numDeuces = deuces;
        }

        public virtual void gameComplete()
        {
                this.numDeuces = 1;
        }

        public virtual void dispose()
        {
        }
}
