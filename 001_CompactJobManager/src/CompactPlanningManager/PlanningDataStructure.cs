/*
 * Holds planning entries, each made of an id, a short and a full description and an image index,
 * plus a list type that compares two lists entry by entry. Equality is by value: two entries match
 * when all four values are equal. Two lists match when they have the same count and each pair at
 * the same position matches, so order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CompactPlanningManager
{
    public class PlanningElt
    {
        /// <summary>
        /// A new entry starts with id -1, empty descriptions and image index -1. The three-argument
        /// constructor also leaves the image index at -1.
        /// </summary>
        private int _id = -1;
        private string _shortDescription = "";
        private string _fullDescription = "";
        private int _imageIndex = -1;

        public PlanningElt()
        {
        }
        public PlanningElt(int id, string shortDescription, string fullDescription) :
            this(id, shortDescription, fullDescription, -1)
        {
        }

        public PlanningElt(int id, string shortDescription, string fullDescription, int imageIndex)
        {
            _id = id;
            _shortDescription = shortDescription;
            _fullDescription = fullDescription;
            _imageIndex = imageIndex;
        }

        public int Id
        {
            set
            {
                _id = value;
            }
            get
            {
                return _id;
            }
        }

        public string ShortDescription
        {
            set
            {
                _shortDescription = value;
            }
            get
            {
                return _shortDescription;
            }
        }

        public string FullDescription
        {
            set
            {
                _fullDescription = value;
            }
            get
            {
                return _fullDescription;
            }
        }

        public int ImageIndex
        {
            set
            {
                _imageIndex = value;
            }
            get
            {
                return _imageIndex;
            }
        }

        /// <summary>
        /// Lets a subclass that overrides IsSameAs still reach the plain four-value comparison
        /// without going through virtual dispatch.
        /// </summary>
        protected bool IsSameAsBase(PlanningElt pElt)
        {
            return Same(pElt);
        }

        public virtual bool IsSameAs(PlanningElt pElt)
        {
            return Same(pElt);
        }

        /// <summary>
        /// A null argument gives false. The strings are compared with ==, which is ordinal and
        /// case-sensitive, so "Job" and "job" differ.
        /// </summary>
        private bool Same(PlanningElt pElt)
        {
            if (pElt == null)
            {
                return false;
            }
            if (_id != pElt.Id ||
                _shortDescription != pElt.ShortDescription ||
                _fullDescription != pElt.FullDescription ||
                _imageIndex != pElt.ImageIndex)
            {
                return false;
            }
            return true;
        }
    }

    public class PlanningEltList : List<PlanningElt>
    {
        /// <summary>
        /// Calls each entry's virtual IsSameAs, so an override in a derived entry type decides
        /// equality for that position. The loop stops at the first mismatch.
        /// </summary>
        public bool IsSameAs(PlanningEltList pEltList)
        {
            if (Count != pEltList.Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                PlanningElt myElt = this[i];
                PlanningElt pElt = pEltList[i];
                if (!myElt.IsSameAs(pElt))
                {
                    return false;
                }
            }
            return true;
        }

        public PlanningElt GetItem(int index)
        {
            return this[index];
        }
    }
}
