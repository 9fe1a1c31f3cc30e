namespace RAIN.Ontology
{
	using RAIN.Core;
	using UnityEngine;
	
	public abstract class Describable : RAINComponent, Decorated
	{
		protected Describable()
			: base()
	  	{ 
	  	}
	  	
	  	/// <summary>
	  	/// Keeps only decorations whose nearest Describable is this object, leaving out those owned
	  	/// by nested entities. Returns null, not an empty array, when none remain.
	  	/// </summary>
	  	public virtual Decoration[] GetDecorations()
	  	{
		    Decoration[] decs = this.gameObject.GetComponentsInChildren<Decoration>();
		    if (decs == null)
		    {
		      return(null);  // Nothing belongs to this, so sad.
		    }
		    // Allocate an array of just the ones we can see.  Precheck for speed.
		    int nDecs = 0;
  
		    // First loop is to wipe out the components that aren't really
		    // describable, i.e. controlled by the parent.
		    int i;
		    for (i = 0; i < decs.Length; i++)
		    {
		      if (decs[i] == null ||
		          decs[i].GetDescribable() !=
		          this.gameObject)
		      {
		        decs[i] = null;
		      }
		      else
		      {
		        nDecs++;
		      }
		    }

		    // If we have to allocate a new array, do it.
		    if (nDecs == 0)
		    {
		      // No items in our array.  Abandon ship.
		      return(null);
		    }
		    else if (nDecs == decs.Length)
		    {
		      // If all were usable, return the array.
		      return(decs);
		    }
		    else
		    {
		      // Otherwise, build it out.
		      Decoration[] nDecs2 = new Decoration[nDecs];
		      // nDecs is reused as the write index for the compacted array.
		      nDecs = 0;
		      for (int x = 0; x < decs.Length; x++)
		      {
				if (decs[x] != null)
				{
				  	nDecs2[nDecs++] = decs[x];
				}
		      }
		      return(nDecs2);
		    }
	  	}
      
	  	// GetAllDecorations looks to see if the sensor can see anything.
	  	// It just gets all of the decorations available, including those
	  	// belonging to other entities.  Theoretically RAIN never needs
	  	// to know this, but it is good for error checking and visual
	  	// confirmation.
	  	public virtual Decoration[] GetAllDecorations()
	  	{
	  		// Unlike GetDecorations, this does no ownership filtering.
	  		return(this.gameObject.GetComponentsInChildren<Decoration>());
	  	}
	}
}
