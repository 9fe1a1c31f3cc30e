namespace RAIN.Ontology
{
    /// <summary>Observation encompasses a set of approaches for indicating that an object has features,
     /// aspects which can be sensed in a meaningful way. To observe an object is to sense one or more of
     /// its observable features, or aspects. When decorated with a meaningful aspect, the object becomes
     /// example of that aspect, usually based on what signals an agent's sensors can recognize,
     /// and how an agent's interprets the signals with an Aspect-defined class for its senses.</summary>
    public interface Observable
    {
        /// <summary>Fetch the immediate aspects of an object in an array.</summary>
        /// <returns>An array of <link>Aspect</link> that comprise the observable features of this object or decoration.</returns>
        Aspect[] GetAspects();

        /// <summary>Fetch all aspects of an object, considering any decorated objects as well, in an array.</summary>
        /// <returns>An array of <link>Aspect</link> including all observable features of this item and any Decorated objects below it.</returns>
        Aspect[] GetAllAspects();
    }
}
