/*
 * Serializes a Vector3 as three floats under the keys "x", "y" and "z", which both methods must
 * share.
 */
using System.Runtime.Serialization;
using UnityEngine;

internal sealed class Vector3SerializationSurrogate : ISerializationSurrogate
{
  public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
  {
    Vector3 vector = (Vector3)obj;
    info.AddValue("x", vector.x);
    info.AddValue("y", vector.y);
    info.AddValue("z", vector.z);
  }

  public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
  {
    Vector3 vector = (Vector3)obj;
    vector.x = (float)info.GetValue("x", typeof(float));
    vector.y = (float)info.GetValue("y", typeof(float));
    vector.z = (float)info.GetValue("z", typeof(float));
    // Vector3 is a struct, so the edits are made on an unboxed copy; returning the reboxed value
    // is what carries them back.
    obj = vector;
    return obj;
  }
}
