/*
 * Plays a sprite-sheet animation on a list of UI Images by moving a normalized position, schedule,
 * through one round of the sheet at frameRate frames per second. Enabled instances join a shared
 * static list. While that list has any members, one static CenterUpdate is hooked into
 * UnityUpdater. Each frame it walks the list and stops once updateAnimePreFrame instances have
 * changed sprite, then resumes from that index on the next frame. UpdateFrame turns elapsed time
 * into round progress and fires OnRoundEnd. UpdateSprite maps schedule to a frame index and
 * assigns a sprite only when the index changes.
 */
using FF.Event;
using FF.Unity.Worker;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FF.Unity.Visula
{
    public class FFUISpriteAnime : MonoBehaviour
    {
        [SerializeField]
        private int frameRate = 10;

        [SerializeField]
        private List<Image> images;
        [SerializeField]
        private FFSpriteSheet spriteSheet;

        [SerializeField]
        private bool autoPlay;
        [SerializeField]
        private bool loop;
        /// <summary>
        /// Position within the current round, from 0 at the first frame towards 1 at the end;
        /// Play(float) sets it as a start point.
        /// </summary>
        [Range(0, 1)]
        [SerializeField]
        private float schedule;

        /// <summary>
        /// Rounds completed since the last Play.
        /// </summary>
        private int mTotalRound;
        /// <summary>
        /// Time.time at this instance's previous update, used to measure elapsed time.
        /// </summary>
        private float mLastTime;
        private bool mPlaying;

        private Event<FFUISpriteAnime> mOnPlay = new Event<FFUISpriteAnime>();
        private Event<FFUISpriteAnime, int> mOnRoundEnd = new Event<FFUISpriteAnime, int>();

        /// <summary>
        /// Index last shown. A value of -1 makes the next UpdateSprite assign a sprite; the
        /// SpriteSheet setter resets it so a new sheet shows at once.
        /// </summary>
        private int mLastFrameIndex = -1;

        public Event<FFUISpriteAnime> OnPlay
        {
            get { return mOnPlay; }
        }

        public Event<FFUISpriteAnime, int> OnRoundEnd
        {
            get { return mOnRoundEnd; }
        }

        public int TotalRound
        {
            get { return mTotalRound; }
        }

        public bool AutoPlay
        {
            get
            {
                return autoPlay;
            }
            set
            {
                autoPlay = value;
            }
        }

        public bool Loop
        {
            get
            {
                return loop;
            }
            set
            {
                loop = value;
            }
        }

        public int FrameRate
        {
            get
            {
                return frameRate;
            }
            set
            {
                frameRate = value;
            }
        }

        public float Schedule
        {
            get
            {
                return schedule;
            }
        }

        public bool Playing
        {
            get
            {
                return mPlaying;
            }
        }

        public FFSpriteSheet SpriteSheet
        {
            get
            {
                return spriteSheet;
            }
            set
            {
                spriteSheet = value;
                mLastFrameIndex = -1;
            }
        }

        public void AddImage(Image image)
        {
            images.Add(image);
        }

        public void Remove(Image image)
        {
            images.Remove(image);
        }

        public void ClearImages()
        {
            images.Clear();
        }

        /// <summary>
        /// Only a stopped animation restarts. schedule is not reset here, so a restart continues
        /// from the current position.
        /// </summary>
        public void Play()
        {
            if (!mPlaying)
            {
                mPlaying = true;
                mLastTime = Time.time;
                mTotalRound = 0;
                mOnPlay.Trigger(this);
            }
        }

        /// <summary>
        /// The given schedule is ignored while already playing.
        /// </summary>
        public void Play(float schedule)
        {
            if (!mPlaying)
            {
                this.schedule = schedule;
                Play();
            }
        }

        /// <summary>
        /// schedule is kept, so a later Play resumes from the same point.
        /// </summary>
        public void Stop()
        {
            mPlaying = false;
        }

        private void Start()
        {
            if (autoPlay)
            {
                Play();
            }
        }

        /// <summary>
        /// Returns true only when a new sprite was assigned, which is what CenterUpdate counts
        /// against its per-frame budget.
        /// </summary>
        private bool DoUpdate()
        {
            return mPlaying && spriteSheet
                && spriteSheet.SpriteCount > 0 && frameRate > 0
                && UpdateFrame(spriteSheet, Time.time);
        }


        /// <summary>
        /// Sprite changes CenterUpdate makes before leaving the rest of the list to the next frame.
        /// </summary>
        public static int updateAnimePreFrame = 5;
        private static List<FFUISpriteAnime> animes = new List<FFUISpriteAnime>();
        private static int lastIndex = 0;

        /// <summary>
        /// The first enabled instance hooks CenterUpdate and the last one disabled unhooks it, so
        /// the shared update runs only while some animation is enabled.
        /// </summary>
        private void OnEnable()
        {
            animes.Add(this);
            if (animes.Count == 1)
            {
                UnityUpdater.Ins.AddOnUpdate(CenterUpdate);
            }
        }

        private void OnDisable()
        {
            animes.Remove(this);
            if (animes.Count == 0)
            {
                UnityUpdater.Ins.RemoveOnUpdate(CenterUpdate);
            }
        }

        private bool UpdateFrame(FFSpriteSheet ss, float currTime)
        {
            // With 8 sprites at 10 fps a round lasts 0.8 s, so 0.2 s elapsed adds 0.25. A schedule
            // of 0.9 becomes 1.15, round is 1 and schedule wraps to 0.15.
            float duration = (float)ss.SpriteCount / frameRate;
            // An instance not reached by CenterUpdate in a frame keeps its old mLastTime, so its
            // next update covers all the elapsed time and still lands on the right frame.
            float passed = currTime - mLastTime;
            mLastTime = currTime;
            float roundSchedule = passed / duration;
            schedule += roundSchedule;
            // The cast truncates; a long gap can finish several rounds at once, and round reports
            // all of them.
            int round = (int)schedule;
            schedule -= round;
            if (round > 0)
            {
                mTotalRound += round;
                if (!loop)
                {
                    // A non-looping animation stops on the last frame and reports the rounds
                    // completed; the next play starts again from the first.
                    schedule = 1;
                    var v = UpdateSprite(ss);
                    schedule = 0;
                    mPlaying = false;
                    mOnRoundEnd.Trigger(this, round);
                    return v;
                }
                else
                {
                    mOnRoundEnd.Trigger(this, round);
                }
            }
            return UpdateSprite(ss);
        }

        /// <summary>
        /// With 8 sprites, schedule 0.3 gives Lerp 2.4 and frame 2. If the image list is empty, the
        /// index is still recorded, so images added later update only at the next index change.
        /// </summary>
        private bool UpdateSprite(FFSpriteSheet ss)
        {
            // Each frame takes an equal share of the round; schedule 1 shows the last frame.
            int currFrameIndex = (int)Mathf.Min(Mathf.Lerp(0, ss.SpriteCount, schedule), ss.SpriteCount - 1);
            if (mLastFrameIndex != currFrameIndex)
            {
                mLastFrameIndex = currFrameIndex;
                if (images.IsNotBlank() && ss.GetByIndex(currFrameIndex,out Sprite s))
                {
                    for (int i = 0; i < images.Count; i++)
                    {
                        var image = images[i];
                        image.sprite = s;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts at lastIndex and saves the current index when the budget runs out. With the
        /// default 5 and every instance changing sprite, a call stops at index 4, and the next call
        /// starts again at 4.
        /// </summary>
        private static void CenterUpdate()
        {
            int i = lastIndex;
            try
            {
                int updateAmount = 0;
                // If the list has shrunk below lastIndex, the loop does not run and the index
                // resets to 0.
                for (; i < animes.Count; i++)
                {
                    if (animes[i].DoUpdate())
                    {
                        updateAmount++;
                    }
                    if (updateAmount >= updateAnimePreFrame)
                    {
                        lastIndex = i;
                        return;
                    }
                }
                // A full pass without hitting the budget starts the next frame from the beginning.
                lastIndex = 0;
            }
            catch (Exception e)
            {
                // The next frame goes on past the animation that threw.
                lastIndex = i + 1;
                Debug.LogException(e);
            }
        }
    }
}
