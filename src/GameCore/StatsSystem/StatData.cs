/*
 * Holds one numeric stat kept between min and max, mirrors it into an optional StatBar and fires
 * threshold events as it changes. Every write goes through the current setter, which clamps and
 * then calls UpdateValues, so the bar and the threshold checks follow each change, whether it
 * comes from regeneration or from outside. UpdateStat moves the value by a rate times the fixed
 * step, in the direction regenType selects. Init must run before threshold events can fire, and it
 * also resets regenCondition and sizes the bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace GameCore.StatsSystem
{
    public class StatData : MonoBehaviour
    {
        public string key;
        public bool use = true;

        public float min;
        public float max = 100;
        private float _current;
        public enum RegenType
        {
            none,
            up, 
            down,
            condition
        }
        public RegenType regenType;

        /// <summary>
        /// Added as is on each down step, so it must be negative for the value to fall; at -3 with
        /// a 0.02 s fixed step the stat drops 0.06 per step.
        /// </summary>
        public float regenDown = -3;
        /// <summary>
        /// With a 0.02 s fixed step, 11 adds 0.22 per step.
        /// </summary>
        public float regenUp = 11;
        public bool regenPerSecond;

        public bool startCondition;
        /// <summary>
        /// Chooses the direction under RegenType.condition; Init resets it to startCondition.
        /// </summary>
        public bool regenCondition { get; set; }

        public float current
        {
            get
            {
                return _current;
            }
            set
            {
                // With max 100, setting 104 stores 100, so a regeneration step that overshoots
                // still ends inside the range.
                _current = Mathf.Clamp(value, min, max);
                UpdateValues();
            }
        }

        public StatBar bar;

        public bool useActionsOnValue;

        /// <summary>
        /// Set only by Init when useActionsOnValue is on, so changes made before Init never fire
        /// threshold events.
        /// </summary>
        private bool ActionsOnValueActive;

        /// <summary>
        /// One threshold rule: every assignment to value re-runs Check and invokes action when it
        /// holds, so the event fires on each change while the condition stays true, not only when
        /// it is first met.
        /// </summary>
        [Serializable]
        public class ActionOnValue
        {
            public enum TypeAction
            {
                zero,
                min,
                max,
                value
            }
            public TypeAction typeAction;
            public enum TypeCompare
            {
                equality,
                less,
                more,
               
                
            }
            public TypeCompare typeCompare;

            private float _value;
            public float value
            {
                get
                {
                    return _value;
                }
                set
                {
                    _value = value;

                    if (Check())
                    {
                        action.Invoke();
                    }
                }
            }

            public float valueMax;
            public float valueMin;
            public float valueValue;
            public UnityEvent action;

            /// <summary>
            /// The min, max, less and more cases are all inclusive, so with valueValue 10 and a
            /// value of exactly 10 both less and more pass; zero and equality use
            /// Mathf.Approximately instead of exact float equality.
            /// </summary>
            private bool Check()
            {
                switch (typeAction)
                {
                    
                    case TypeAction.zero:
                        if (Mathf.Approximately(_value, 0))
                        {
                            return true;
                        }
                        break;
                    case TypeAction.min:
                        
                        if (_value <= valueMin)
                        {
                            return true;
                        }
                        break;
                    case TypeAction.max:
                        if(_value >= valueMax)
                        {
                            return true;
                        }
                        break;
                    case TypeAction.value:
                        switch (typeCompare)
                        {
                            case TypeCompare.equality:
                                if (Mathf.Approximately(_value, valueValue))
                                {
                                    return true;
                                }
                                break;
                            case TypeCompare.less:
                                if (_value <= valueValue)
                                {
                                    return true;
                                }
                                break;
                            case TypeCompare.more:
                                if (_value >= valueValue)
                                {
                                    return true;
                                }
                                break;
                        }
                        break;
                }
                
                return false;
            }
        }

        public List<ActionOnValue> actionsOnValue;

        private void CheckActionsOnValue()
        {
            for(int a = 0; a < actionsOnValue.Count; a++)
            {
                actionsOnValue[a].value = current;
            }
        }

        /// <summary>
        /// The setMax fill runs before threshold events are switched on, so it does not fire them
        /// on a first call; the bar gets truncated ints, so a max of 99.9 shows as 99.
        /// </summary>
        public void Init(bool setMax = false)
        {
            if (setMax)
            {
                current = max;
            }

            regenCondition = startCondition;

            if (bar)
            {
                bar.SetMax((int)max);
                bar.SetCurrent((int)current);
            }

            if (useActionsOnValue)
            {
                ActionsOnValueActive = true;
            }

        }

        /// <summary>
        /// Casts in declaration order: 0 none, 1 up, 2 down, 3 condition.
        /// </summary>
        public void ChangeRegenType(int id)
        {
            regenType = (RegenType)id;
        }

        /// <summary>
        /// When use is false this returns at once, leaving the bar and events untouched even though
        /// the setter has already stored the new value.
        /// </summary>
        public void UpdateValues()
        {
            if (!use)
            {
                return;
            }

            if (bar)
            {
                bar.SetCurrent((int)current);
            }

            if (useActionsOnValue && ActionsOnValueActive)
            {
                CheckActionsOnValue();
            }
        }

        /// <summary>
        /// StatsManager calls this each fixed step; it is not named Update, so the engine does not
        /// tick the stat once more every frame.
        /// </summary>
        public void UpdateStat()
        {
            if (!use)
            {
                return;
            }

            if (regenType != RegenType.none)
            {
                UpdateRegen(regenType);
            }
        }

        private void UpdateRegen(RegenType regenType)
        {
            switch (regenType)
            {
                
                case RegenType.up:
                    {
                        // The check only stops regeneration once max is reached; a partial
                        // overshoot is clamped by the setter.
                        if (current < max)
                        {
                            current += regenUp * Time.fixedDeltaTime;
                        }
                    }
                    break;
                case RegenType.down:
                    {
                        if (current > min)
                        {
                            current += regenDown * Time.fixedDeltaTime;
                        }
                    }
                    break;
                case RegenType.condition:
                    {
                        // Toggling regenCondition flips between regenUp and regenDown each step
                        // without changing regenType.
                        if (regenCondition)
                        {
                            UpdateRegen(RegenType.up);
                        }
                        else
                        {
                            UpdateRegen(RegenType.down);
                        }

                    }
                    break;
                default:
                    break;
            }
        }

        public void SetMax()
        {
            current = max;
        }


    }

}
