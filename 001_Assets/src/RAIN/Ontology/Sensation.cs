namespace RAIN.Ontology
{
	using RAIN.Core;
	using UnityEngine;
	using System;

	[System.Serializable]
	public class Sensation
	{
		public string sensationName;
		
		// Constants to make "common terms" easier if you need them in your sensations.
		public const string SIGHT = "sight";
		public const string TOUCH = "touch";
		public const string SOUND = "sound";
		public const string SMELL = "smell";
		public const string TASTE = "taste";
		
		public Sensation()
		{
		}
		
		public Sensation(string name)
		{
			this.sensationName = name;
		}
		
		public Sensation Clone()
		{
			Sensation result = new Sensation();
			result.sensationName = sensationName;
			return(result);
		}

	}
}
