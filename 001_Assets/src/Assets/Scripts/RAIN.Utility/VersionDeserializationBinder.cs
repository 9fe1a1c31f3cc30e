/*
 * Resolves each serialized type name against the executing assembly and disregards the assembly
 * name recorded with the data.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

public sealed class VersionDeserializationBinder : SerializationBinder 
{   
    public override Type BindToType( string assemblyName, string typeName ) 
    {   
        if ( !String.IsNullOrEmpty( assemblyName ) && !String.IsNullOrEmpty( typeName ) ) 
        {   
            Type typeToDeserialize = null; 
            
            // If the type is not in this assembly, Type.GetType returns null.
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", 
                typeName, assemblyName));
            
            return typeToDeserialize; 
        }   

        return null; 
    }   
}
