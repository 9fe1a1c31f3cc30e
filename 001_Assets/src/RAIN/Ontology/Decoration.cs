namespace RAIN.Ontology
{
	using System.Collections.Generic;
	using RAIN.Core;
	using UnityEngine;

	/// <summary>
	/// Decorations are components that generally sit on child game objects of entities.
	/// They are generally managed automatically by the AddAspect() tools on the Aspect class,
	/// but you can also manage decorations manually yourself.
	/// Observables observe the top level gameobject that first detects something (usually it's
	/// trigger collider) and then can search that object as well as children for decorations
	/// to decide what they are looking at.  The decorations play the role of defining what
	/// the character sees so that "machinery" doesn't have to be defined under every trigger.
	/// </summary>
	[AddComponentMenu("RAIN/Aspects/Decoration")]
	public class Decoration : RAINComponent
	{
	    public Aspect aspect;
		
		public override void Awake()
		{
			base.Awake();
			this.Initialize();
		}
		
		/// <summary>
		/// Only fills in what is missing, so calling it again keeps existing aspect and sensation
		/// values.
		/// </summary>
		public void Initialize()
		{
			if (this.aspect == null)
	    	{
	      		this.aspect = new Aspect();
	    	}
	    	if (this.aspect.sensation == null)
	    	{
	      		this.aspect.sensation = new Sensation();
	    	}
	    }

		/// <summary>
		/// GetRootDescribable will search up the tree from the current gameobject until it finds the topmost parent 
		/// containing a component that descends from Describable.  This is a good way to
		/// confirm that your character belongs to a certain observable (where you search for decorations).
		/// It could be helpful if you need to know more than just the describable itself because you're
		/// looking at it through a decoration.
		/// </summary>
		/// <returns>The root describable.</returns>
		public GameObject GetRootDescribable()
		{
			GameObject result = null;
			// The loop runs to the root and keeps overwriting, so the last match, the topmost one,
			// wins; this object itself is included.
			for (Transform curNode = this.gameObject.transform ;curNode != null;curNode = curNode.transform.parent)
			{
				if (curNode.gameObject.GetComponent<Describable>() != null)
				{
					result = curNode.gameObject;
				}
			}
			return result;
		}
		
		public GameObject GetDescribable()
		{
			// Returns the nearest Describable, starting with this object, so a nested entity
			// claims its own decorations.
			for (Transform curNode = this.gameObject.transform ;curNode != null;curNode = curNode.transform.parent)
			{
				if (curNode.gameObject.GetComponent<Describable>() != null)
				{
					return(curNode.gameObject);
				}
			}
			
			return(null);
		}
		
		public GameObject[] GetDescribableAncestry()
		{
			List<GameObject> p = new List<GameObject>();
			// Ordered from this object upward, nearest first.
			for (Transform curNode = this.gameObject.transform ;curNode != null;curNode = curNode.transform.parent)
			{
				if (curNode.gameObject.GetComponent<Describable>() != null)
				{
					p.Add(curNode.gameObject);
				}
			}
			return(p.ToArray());
		}
	}
}
