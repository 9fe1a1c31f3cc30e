namespace RAIN.Ontology
{
	using System.Collections.Generic;
	using System;
	using RAIN.Core;
	using UnityEngine;

	/// <summary>
	/// An Aspect is a bean class that defines what the observable thinks it is showing you.
	/// It is the only part of an input event that Observables are guaranteed to actually see.
	/// Aspects are defined with sensations, a qualia that define what sense the input event
	/// is considering.  In case you're curious, sensation is defined in the RAIN.Ontology namespace.
	/// <para>See also Sensation</para>
	/// </summary>
	[System.Serializable]
	public class Aspect : Observable
	{
		public string aspectName;
		public Sensation sensation;
		/// <summary>
		/// Always non-null after construction, since both constructors call Init.
		/// </summary>
		private List<Aspect> _children;	// Reserved for whatever aspect children you care to give it.

		public Aspect()
		{
			Init();
		}
		
		public Aspect(string aName, Sensation s)
		{
			Init();
			aspectName = aName;
			sensation = s;
		}
		
		private void Init()
		{
			_children = new List<Aspect>();
		}
		
		/// <summary>
		/// Name and sensation are copied, the sensation as its own Clone; children are not, so the
		/// clone starts with an empty child list.
		/// </summary>
		public Aspect Clone()
		{
			Aspect result = new Aspect();
			result.aspectName = aspectName;
			if (sensation != null)
			{
				result.sensation = sensation.Clone();
			}
			return(result);
		}

		/// <summary>
		/// GetAspects returns all children aspects.  This isn't yet used,
		/// but should be for those "circumstantial" kinds of sensory determination.
		/// </summary>
		/// <returns>Aspect[]</returns>
		public Aspect[] GetAspects()
		{
			// Returns a new array, so the caller cannot change the child list through it.
			return(this._children.ToArray());
		}
		
		/// <summary>
		/// GetAllAspects returns all children aspects, the same as GetAspects().
		/// </summary>
		/// <returns>Aspect[]</returns>
		public Aspect[] GetAllAspects()
		{
			return(this._children.ToArray());
		}
	
		// STATIC ASPECT MANIPULATION
	
		/// <summary>
		/// Determines whether the specified GameObject gameObject has an aspect
		/// of type aspect, with sensation sensation.
		/// </summary>
		/// <returns>True if the gameObject has that aspect with that sensation.</returns>
		/// <param name="obj">Object.</param>
		/// <param name="aspect">Aspect.</param>
		/// <param name="sensation">Sensation.</param>
		public static bool HasAspect(GameObject obj, string aspect, string sensation)
		{
			if (obj == null)
			{
				return(false);
			}

			if (aspect == null || sensation == null)
			{
				return(false);
			}

			aspect = aspect.Trim();
			sensation = sensation.Trim();

			Describable d = (Describable) obj.GetComponent<Describable>();
			if (d == null)
			{
				return(false);
			}
			
			Decoration[] decorations = d.GetAllDecorations();
			if (decorations == null)
			{
				return(false);
			}
			
			foreach (Decoration dec in decorations)
			{
				if (dec.aspect.aspectName == aspect && dec.aspect.sensation.sensationName == sensation)
				{
					return(true);
				}
			}
			return(false);
		}


		/// <summary>
		/// Determines whether the specified GameObject gameObject has an aspect
		/// of type aspect, regardless of the sensation that triggered it.
		/// </summary>
		/// <returns>True if the gameObject has that aspect.</returns>
		/// <param name="obj">Object.</param>
		/// <param name="aspect">Aspect.</param>
		public static bool HasAspect (GameObject obj, string aspect)
		{
			if (obj == null)
			{
				return(false);
			}
			if (aspect == null)
			{
				return(false);
			}
			
			aspect = aspect.Trim();

			Describable d = (Describable) obj.GetComponent<Describable>();
			if (d == null)
			{
				return(false);
			}
			
			Decoration[] decorations = d.GetAllDecorations();
			if (decorations == null)
			{
				return(false);
			}
			
			foreach (Decoration dec in decorations)
			{
				if (dec.aspect.aspectName == aspect)
				{
					return(true);
				}
			}
			return(false);
		}




		/// <summary>
		/// Every decoration with this aspect name is removed, whatever its sensation.
		/// </summary>
		public static void RemoveAspect (GameObject obj, string aspect)
		{
			if (obj == null)
			{
				return;
			}
			if (aspect == null)
			{
				return;
			}
			
			aspect = aspect.Trim();
		
			Describable d = (Describable) obj.GetComponent<Describable>();
			if (d == null)
			{
				return;
			}

			Decoration[] decorations = d.GetAllDecorations();
			if (decorations == null)
			{
				return;
			}

			foreach (Decoration dec in decorations)
			{
				if (dec.aspect.aspectName == aspect)
				{
					// Destroying while looping is fine because decorations is a snapshot array,
					// not the live component list; only the Decoration component goes, not its
					// GameObject.
					UnityEngine.Object.DestroyImmediate(dec);
				}
			}
		}
		
		public static void AddAspect(GameObject obj, string aspect, string sensation)
		{
			if (obj == null)
			{
				return;
			}
			if (aspect == null || sensation == null)
			{
				return;
			}

			aspect = aspect.Trim();
			sensation = sensation.Trim();
			
			// Names that are blank after trimming are rejected so no nameless aspect is stored.
			if (aspect.Length == 0 || sensation.Length == 0)
			{
				return;
			}
			
			Collider c = obj.GetComponent<Collider>();
			Describable d = (Describable) obj.GetComponent<Describable>();
			
			
      		// A Describable is added when missing so the new decoration has an owner to be found
      		// through.
      		if (d == null)
      		{
				d = (Describable) obj.AddComponent<Entity>();
			}
			if (c == null)
			{
				c = obj.AddComponent<BoxCollider>();
				if (c != null)
					c.isTrigger = true;  // Make it a trigger - makes more sense that way.  Can be overridden afterwards.
			}
			
			Decoration[] decorations = d.GetAllDecorations();
			
			// Check if it is already in the list.  If so, ignore it.
			if (decorations != null)
			{
				foreach (Decoration aDecoration in decorations)
				{
					// An identical aspect and sensation pair is not added twice; the same aspect
					// with another sensation is.
					if (aDecoration.aspect.aspectName == aspect && aDecoration.aspect.sensation.sensationName == sensation)
					{
						return;
					}
				}
			}
			
			// Add the decoration to the object.
			Decoration childDecor = (Decoration) obj.AddComponent<Decoration>();
			if (childDecor != null)
			{
				// AddComponent normally runs Awake, which already initializes; this covers the
				// case where it has not.
				if (childDecor.aspect == null)
				{
					childDecor.Initialize();
				} 
				if (childDecor.aspect != null)
				{
					childDecor.aspect.aspectName = aspect;
					childDecor.aspect.sensation.sensationName = sensation;
				}
			}
			return;
		}
		
		
	}
}
