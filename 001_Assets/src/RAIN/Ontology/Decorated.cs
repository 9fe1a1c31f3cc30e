namespace RAIN.Ontology
{
	/// <summary>Decorated encompasses all objects in RAIN that are decorated with features.
	 /// Return decorations when a user asks for an object's features. Entity and Decoration
	 /// extend Decorated. Entity collects its Decorations in a list of Decorations, whereas
	 /// Decoration itself features decorations by extending Decorated without presuming
     /// that they will be contained in a list.</summary>
	public interface Decorated
	{
		/// <summary>Returns whatever decorations are immediately a part of the object, in an array.</summary>
		/// <returns>An array of the objects immediate decorations.</returns>
		Decoration[] GetDecorations();
		/// <summary>Returns whatever decorations are a part of the object or any ancestor decorated by
		 /// this object, in an array.</summary>
		/// <returns>An array of the objects decorations, and the decorations of decorated containers.</returns> 
		Decoration[] GetAllDecorations();
	}
}
