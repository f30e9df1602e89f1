/*
 * Holds the pause and scorecard panel state as flags raised by its buttons and methods. Each
 * button property moves its click handler from the old item to the new one, so assigning a button
 * wires it up and replacing it unwires the old one. show and hide start a transition of
 * scorecardTransitionTime. togglePause shows the panel and marks it paused, or hides it when
 * already paused. The container's remove signal is hooked to hide the scorecard.
 */
using System;
using UnityEngine;

[Serializable]
public class Scorecard : MonoBehaviour
{
        //structure
        public ScorecardContainer _container;

        [NonSerialized]
        public static double scorecardTransitionTime = 0.2f;

        public bool startShow;
        public double showTime;

        public bool startHide;
        public double hideTime;

        public bool paused;
        public bool resetScorecard;
        public bool forfeit;
        public bool soundOn;
        public bool soundOff;

        public bool mouseControl;
        public bool trackpadControl;

        public bool forfeitConfirmed;
        public bool forfeitCancelled;

        public bool continued;
        public bool restartGameOnHide;

        public PauseButtonHeartbeat pauseButtonHeartbeat;
        public STDisplay pauseButtonDisplay;

        tk2dUIItem _forfeitBtn;
        tk2dUIItem _continueBtn;
        public tk2dUIItem _soundOnBtn;
        public tk2dUIItem _soundOffBtn;
        public ForfeitDialogue forfeitDialogue;
        public tk2dUIItem _forfeitYes;
        public tk2dUIItem _forfeitNo;

        //methods
        public virtual ScorecardContainer container
        {
            get
            {
                return this._container;
            }
            set
            {
                // Unhooks from the old container first, so a replaced container's remove signal no
                // longer hides this scorecard.
                if (this._container != null)
                {
                    this._container.remove.remove(this.removeScorecard);
                }
                this._container = value;
                if (this._container != null)
                {
                    this._container.remove.add(this.removeScorecard);
                }
            }
        }

        private void removeScorecard()
        {
            this.hide();
        }

        public virtual tk2dUIItem forfeitBtn
        {
            get
            {
                return this._forfeitBtn;
            }
            set
            {
                // Same pattern for every button: the handler is removed from the old item before
                // the new item is stored, so assigning the same item twice leaves one
                // subscription.
                if (this._forfeitBtn != null)
                {
                    this._forfeitBtn.OnClick -= new Action(this.forfeitMatch);
                }
                this._forfeitBtn = value;
                if (this._forfeitBtn != null)
                {
                    this._forfeitBtn.OnClick += new Action(this.forfeitMatch);
                }
            }
        }

        /// <summary>
        /// Only raises forfeit; acting on it is left to whatever reads the flag.
        /// </summary>
        private void forfeitMatch()
        {
            this.forfeit = true;
        }

        public virtual tk2dUIItem continueBtn
        {
            get
            {
                return this._continueBtn;
            }
            set
            {
                if (this._continueBtn != null)
                {
                    this._continueBtn.OnClick -= new Action(this.continueMatch);
                }
                this._continueBtn = value;
                if (this._continueBtn != null)
                {
                    this._continueBtn.OnClick += new Action(this.continueMatch);
                }
            }
        }

        private void continueMatch()
        {
            this.continued = true;
        }

        public virtual tk2dUIItem soundOnBtn
        {
            get
            {
                return this._soundOnBtn;
            }
            set
            {
                if (this._soundOnBtn != null)
                {
                    this._soundOnBtn.OnClick -= new Action(this.turnSoundOff);
                }
                this._soundOnBtn = value;
                if (this._soundOnBtn != null)
                {
                    // The sound-on button raises soundOff, and the sound-off button below raises
                    // soundOn.
                    this._soundOnBtn.OnClick += new Action(this.turnSoundOff);
                }
            }
        }

        private void turnSoundOff()
        {
            this.soundOff = true;
        }

        public virtual tk2dUIItem soundOffBtn
        {
            get
            {
                return this._soundOffBtn;
            }
            set
            {
                if (this._soundOffBtn != null)
                {
                    this._soundOffBtn.OnClick -= new Action(this.turnSoundOn);
                }
                this._soundOffBtn = value;
                if (this._soundOffBtn != null)
                {
                    this._soundOffBtn.OnClick += new Action(this.turnSoundOn);
                }
            }
        }

        private void turnSoundOn()
        {
            this.soundOn = true;
        }

        public virtual tk2dUIItem forfeitYes
        {
            get
            {
                return this._forfeitYes;
            }
            set
            {
                if (this._forfeitYes != null)
                {
                    this._forfeitYes.OnClick -= new Action(this.confirmForfeit);
                }
                this._forfeitYes = value;
                if (this._forfeitYes != null)
                {
                    this._forfeitYes.OnClick += new Action(this.confirmForfeit);
                }
            }
        }

        private void confirmForfeit()
        {
            this.forfeitConfirmed = true;
        }

        public virtual tk2dUIItem forfeitNo
        {
            get
            {
                return this._forfeitNo;
            }
            set
            {
                if (this._forfeitNo != null)
                {
                    this._forfeitNo.OnClick -= new Action(this.cancelForfeit);
                }
                this._forfeitNo = value;
                if (this._forfeitNo != null)
                {
                    this.forfeitNo.OnClick += new Action(this.cancelForfeit);
                }
            }
        }

        private void cancelForfeit()
        {
            this.forfeitCancelled = true;
        }

        /// <summary>
        /// Restarts the show timer on every call, unlike hide, which ignores calls while startHide
        /// is already true.
        /// </summary>
        private void show()
        {
            this.startShow = true;
            this.showTime = Scorecard.scorecardTransitionTime;
        }

        public virtual void hide()
        {
                // startHide is never cleared in this class, so after the first hide later calls do
                // nothing until other code clears it.
                if (!this.startHide)
                {
                        this.startHide = true;
                        this.hideTime = Scorecard.scorecardTransitionTime;
                }
        }

        public virtual void showScorecard()
        {
            this.show();
            // Unlike togglePause, this show does not set paused.
            this.restartGameOnHide = true;
        }

        public virtual void togglePause()
        {
            // paused is not cleared here, so a second toggle while paused just calls hide again,
            // which does nothing once a hide has started.
            if (this.paused)
            {
                this.hide();
            }
            else
            {
                this.show();
                this.paused = true;
            }
        }

        public virtual void reset()
        {
                // Only raises resetScorecard; the other flags keep their values.
                this.resetScorecard = true;
        }

        public virtual void handleBackButton() {
        }
}
