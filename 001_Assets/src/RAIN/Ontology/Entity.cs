namespace RAIN.Ontology
{
	using RAIN.Core;
	using UnityEngine;

	/// <summary>
	/// Entity is a describable "thing."  Usually it is an NPC, a part of
	/// the terrain, a static object, part of a conversation, etc.
	/// Basically anything in the game that can be described with words.
	/// <para>When an observable is observing it finds this instance and the
	/// decorations that belong to it as well.  That allows the observer to know
	/// what he is really looking at (e.g. the sword of flaming legend, rather than a
	/// box object) if he has the proper sensation available.</para>
	/// </summary>
	[RequireComponent(typeof(UnityEngine.Collider))]
	[AddComponentMenu("RAIN/Aspects/Entity")]
	public class Entity : Describable
	{
	    /// <summary>
	    /// This flag gates only the decoration queries; the component and GameObject stay enabled.
	    /// </summary>
	    private bool isActive = true;
	    
	    public Entity()
	      : base()
	    {
	    }

		/// <summary>
		/// The version of this method that Entity overrides will
		/// simply return null if the parent Describable object has been
		/// deactivated (via DeactivateEntity()).
		/// </summary>
	    public override Decoration[] GetDecorations ()
	    {
	    	if (!isActive)
	      		return null;
	    	return base.GetDecorations();
	    }
	    
		/// <summary>
		/// The version of this method that Entity overrides will
		/// simply return null if the parent Describable object has been
		/// deactivated (via DeactivateEntity()).
		/// </summary>
	    public override Decoration[] GetAllDecorations()
	    {
	    	if (!isActive)
	      		return null;
	    	return base.GetAllDecorations ();
	    }
	    /// <summary>
	    /// DeactivateEntity deactivates an entity, so
	    /// that in theory the things looking at it will
	    /// stop seeing it.
	    /// </summary>
	    public void DeactivateEntity()
	    {
	    	this.isActive = false;
	    }
	    
	    /// <summary>
	    /// Activates an entity, so that things that
	    /// look for it can see it.  It should make it discoverable.
	    /// </summary>
	    public void ActivateEntity()
	    {
	    	this.isActive = true;
	    }
	}
}
