/*
 * Sensor base class that decides which sensed objects to attend to and keeps the resulting
 * beliefs, one per GameObject instance ID. Evidence enters through AddEvidence, which calls
 * CreateBelief; the Entity overload first filters by AttentiveTo, which combines the aspect-name
 * focus list with the allowed-sensation list in CanSense. The GameObject overload then either
 * refreshes the stored belief or adds a new one. Queries return only beliefs whose objects are
 * active, unexpired and carry a named aspect. Expired or null entries are pruned by CleanUp (run
 * from Reset) and by FetchOccupants.
 */
using System.Collections.Generic;
using RAIN.Belief;
using RAIN.Core;
using RAIN.Ontology;
using UnityEngine;

namespace RAIN.Sensors
{
    public abstract class Sensor : RAINComponent
    {
        /// <summary>
        /// Ordered oldest first and newest last. An empty list means every sensable decoration is
        /// attended to. The array form of AttentiveTo treats an entry holding several
        /// space-separated names as requiring all of them.
        /// </summary>
        public List<string> focusOfAttention = new List<string>();
        /// <summary>
        /// AddFocus drops entries from the front once the list grows past this size.
        /// </summary>
        public int maxFocus = 5;
        public float persistenceTime = 1.0f;
        /// <summary>
        /// An empty list makes CanSense accept any sensation, including null.
        /// </summary>
        public List<Sensation> sensations = new List<Sensation>();

        /// <summary>
        /// Keyed by GameObject.GetInstanceID, so repeated evidence about one object refreshes a
        /// single belief instead of adding duplicates.
        /// </summary>
        private Dictionary<int, Belief.Belief> _occupants;
        /// <summary>
        /// Splits compound focus entries in AttentiveTo(Decoration[]).
        /// </summary>
        private char[] _focusSeparators = new char[] { ' ' };

        public Sensor()
        {
            _occupants = new Dictionary<int, Belief.Belief>();
        }

        public virtual void Sense()
        {
        }

        public override void Reset()
        {
            base.Reset();
            // Runs after the base reset so that expired or null beliefs do not survive it.
            CleanUp();
        }

        /// <summary>
        /// Null or empty names are ignored. A name already present is moved to the end, for example
        /// [a, b, c] plus a gives [b, c, a]. A name already last returns early, leaving the list
        /// unchanged.
        /// </summary>
        public void AddFocus(string aspectName)
        {
            if (focusOfAttention == null)
            {
                focusOfAttention = new List<string>();
            }

            if (aspectName != null && aspectName.Length > 0)
            {
                if (focusOfAttention.Count > 0)
                {
                    if (focusOfAttention[focusOfAttention.Count - 1] == aspectName)
                    {
                        return;
                    }

                    focusOfAttention.Remove(aspectName);
                }

                focusOfAttention.Add(aspectName);

                if (focusOfAttention.Count > maxFocus)
                {
                    // Trims the oldest entries, for example with maxFocus 5 and six entries, one
                    // is removed at index 0.
                    focusOfAttention.RemoveRange(0, (focusOfAttention.Count - maxFocus));
                }
            }
        }

        public void LoseFocus(string aspectName)
        {
            if (focusOfAttention == null)
            {
                focusOfAttention = new List<string>();
            }

            if (aspectName != null && aspectName.Length > 0)
            {
                focusOfAttention.Remove(aspectName);
            }
        }

        /// <summary>
        /// With a null or empty name the list is left empty, which AttentiveTo reads as attending
        /// to everything.
        /// </summary>
        public void FocusOn(string aspectName)
        {
            if (focusOfAttention == null)
            {
                focusOfAttention = new List<string>();
            }

            focusOfAttention.Clear();
            AddFocus(aspectName);
        }

        /// <summary>
        /// Returns false for a null entity or when no decoration passes the attention filter. It
        /// returns true when a belief was added or refreshed.
        /// </summary>
        public bool AddEvidence(Entity entity, float expiration)
        {
            return (CreateBelief(entity, expiration) != null);
        }

        /// <summary>
        /// Goes straight to the GameObject overload, so neither the focus list nor the sensation
        /// list is checked.
        /// </summary>
        public bool AddEvidence(GameObject beliefObject, float expiration, Vector3 position)
        {
            return (CreateBelief(beliefObject, expiration, position) != null);
        }

        /// <summary>
        /// Gathers the aspect names of decorations whose sensation CanSense accepts. It returns
        /// false if none remain and true if the focus list is empty. Otherwise it returns true when
        /// any focus entry has every one of its space-separated parts among those names. For
        /// example, focus "enemy armed" matches decorations enemy and armed, but not enemy alone.
        /// </summary>
        protected bool AttentiveTo(Decoration[] decorations)
        {
            if (decorations == null)
            {
                return false;
            }

            if (focusOfAttention == null)
            {
                focusOfAttention = new List<string>();
            }

            List<string> decorationNames = new List<string>();
            int idx;
            for (idx = 0; idx < decorations.Length; idx++)
            {
                if ((decorations[idx] != null) && (decorations[idx].aspect != null) && CanSense(decorations[idx].aspect.sensation))
                {
                    decorationNames.Add(decorations[idx].aspect.aspectName);
                }
            }

            if (decorationNames.Count == 0)
            {
                return false;
            }

            if (focusOfAttention.Count == 0)
            {
                return true;
            }

            foreach (string focus in focusOfAttention)
            {
                if (focus != null)
                {
                    // An entry of only spaces splits into zero parts, so attendTo stays false and
                    // that entry never matches.
                    string[] focusParts = focus.Split(_focusSeparators, System.StringSplitOptions.RemoveEmptyEntries);
                    bool attendTo = false;

                    int i;
                    for (i = 0; i < focusParts.Length; i++)
                    {
                        if (decorationNames.Contains(focusParts[i]))
                        {
                            attendTo = true;
                        }
                        else
                        {
                            attendTo = false;
                            break;
                        }
                    }

                    if (attendTo)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares each focus entry with the aspect name as a whole string, so a compound entry
        /// such as "enemy armed" never matches a single decoration here.
        /// </summary>
        protected bool AttentiveTo(Decoration decoration)
        {
            if (focusOfAttention == null)
            {
                focusOfAttention = new List<string>();
            }

            if (decoration == null || decoration.aspect == null)
            {
                return false;
            }

            if (!CanSense(decoration.aspect.sensation))
            {
                return false;
            }

            if (focusOfAttention.Count == 0)
            {
                return true;
            }

            foreach (string focus in focusOfAttention)
            {
                if (focus != null && focus == decoration.aspect.aspectName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sensations are compared by sensationName, not by reference.
        /// </summary>
        protected bool CanSense(Sensation sensation)
        {
            if (sensations.Count == 0)
            {
                return true;
            }

            if (sensation == null)
            {
                return false;
            }

            foreach (Sensation okay in sensations)
            {
                if (okay.sensationName == sensation.sensationName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Keys are collected first and removed in a second loop, because removing from a
        /// Dictionary while enumerating it throws InvalidOperationException.
        /// </summary>
        internal void CleanUp()
        {
            var trash = new List<int>();
            foreach (var id in _occupants.Keys)
            {
                Belief.Belief b;
                _occupants.TryGetValue(id, out b);
                if (b == null || b.IsExpired())
                {
                    trash.Add(id);
                }
            }

            foreach (var id in trash)
            {
                _occupants.Remove(id);
            }
        }

        public List<Belief.Belief> GetBeliefs(string aspectName)
        {
            return FetchAllOccupantsWithAspect(aspectName);
        }

        /// <summary>
        /// Yields at most one belief, the first match in the dictionary's enumeration order.
        /// </summary>
        public List<Belief.Belief> GetBeliefsWithSymbol(string aspectName)
        {
            return FetchOccupantsWithAspect(aspectName);
        }

        /// <summary>
        /// Besides returning the live beliefs, it removes null or expired entries as a side effect.
        /// </summary>
        internal List<Belief.Belief> FetchOccupants()
        {
            var occupants = new List<Belief.Belief>();
            var trash = new List<int>();
            foreach (var id in _occupants.Keys)
            {
                Belief.Belief b;
                _occupants.TryGetValue(id, out b);
                if (b == null || b.IsExpired())
                {
                    trash.Add(id);
                }
                else
                {
                    occupants.Add(b);
                }
            }

            foreach (var id in trash)
            {
                _occupants.Remove(id);
            }
            return occupants;
        }

        internal List<Belief.Belief> FetchOccupantsWithAspect(string aspectName)
        {
            var beliefs = new List<Belief.Belief>();
            foreach (var id in _occupants.Keys)
            {
                Belief.Belief b;
                _occupants.TryGetValue(id, out b);
                // Beliefs on inactive objects are skipped here but stay stored, so they can
                // reappear once the object is reactivated.
                if (b != null && b.beliefObject != null && b.beliefObject.activeInHierarchy && !b.IsExpired())
                {
                    var entity = b.Entity();
                    if (entity != null)
                    {
                        var aspects = entity.GetAllDecorations();
                        if (aspects != null)
                        {
                            for (int n = 0; n < aspects.Length; n++)
                            {
                                if (aspects[n] != null && aspects[n].aspect != null && aspects[n].aspect.aspectName == aspectName)
                                {
                                    beliefs.Add(b);
                                    // Stops at the first match, so the list has zero or one
                                    // element.
                                    return beliefs;
                                }
                            }
                        }
                    }
                }
            }
            return beliefs;
        }

        internal List<Belief.Belief> FetchAllOccupantsWithAspect(string aspectName)
        {
            var beliefs = new List<Belief.Belief>();
            foreach (var id in _occupants.Keys)
            {
                Belief.Belief b;
                _occupants.TryGetValue(id, out b);
                if (b != null && b.beliefObject != null && b.beliefObject.activeInHierarchy && !b.IsExpired())
                {
                    var entity = b.Entity();
                    if (entity != null)
                    {
                        var aspects = entity.GetAllDecorations();
                        if (aspects != null)
                        {
                            for (int n = 0; n < aspects.Length; n++)
                            {
                                if (aspects[n] != null && aspects[n].aspect != null && aspects[n].aspect.aspectName == aspectName)
                                {
                                    // No break follows, so an entity with two decorations of the
                                    // same aspect name puts its belief in the list twice.
                                    beliefs.Add(b);
                                }
                            }
                        }
                    }
                }
            }
            return beliefs;
        }

        /// <summary>
        /// Uses the entity's own transform position and returns null when the entity is null or the
        /// attention filter rejects it.
        /// </summary>
        internal Belief.Belief CreateBelief(Entity beliefEntity, float expiration)
        {
            if (beliefEntity != null)
            {
                Decoration[] decorations = beliefEntity.GetAllDecorations();
                if (AttentiveTo(decorations))
                {
                    return CreateBelief(beliefEntity.gameObject, expiration, beliefEntity.transform.position);
                }
            }

            return null;
        }

        internal Belief.Belief CreateBelief(GameObject beliefObject, float expiration, Vector3 position)
        {
            if (beliefObject == null)
            {
                return null;
            }
            var id = beliefObject.GetInstanceID();
            // For an existing entry, only UpdateExpiration is called, so the expiration argument
            // takes effect only when a belief is first created.
            if (_occupants.ContainsKey(id))
            {
                Belief.Belief b;
                _occupants.TryGetValue(id, out b);
                if (b != null)
                {
                    b.UpdateExpiration();
                }
            }
            else
            {
                var belief = new Belief.Belief(beliefObject, expiration);
                _occupants.Add(id, belief);
            }

            // Returns the stored belief in both branches, whether it was refreshed or newly added.
            return _occupants[id];
        }
    }
}
