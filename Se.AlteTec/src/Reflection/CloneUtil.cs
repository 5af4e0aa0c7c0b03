using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Drawing;


namespace Se.AlteTec.Reflection
{
	/// <summary>
	/// Provides functionality for cloning and comparing complex types.
	/// Complex in the meaning of types that can contains objects organized in 
	/// trees and graphs.
	/// </summary>
	public class CloneUtil
	{
		#region Constructors

		private CloneUtil(){}

		private class ReferenceComparer : IEqualityComparer
		{
			bool IEqualityComparer.Equals(object x, object y) { return object.ReferenceEquals(x, y); }
			int IEqualityComparer.GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
		}

		#endregion

		#region public Clone()

			/// <summary>
			/// Makes a sufficient deep clone of an object
			/// </summary>
			/// <param name="source">An object to be cloned</param>
			/// <returns>A cloned object of the same type as the source object</returns>
			public static object Clone(object source)
			{
				// Every public entry point checks full ReflectionPermission because cloning reads
				// and writes private fields.
				if (!CloneUtilPermission.IsUnrestricted()) { throw new ApplicationException ("Access Denied. CloneUtil has unsuficcient ReflectionPermission to complete the operation."); }

				// The table maps each source object to its clone, so shared references and cycles
				// are cloned only once.
				return (CloneUtil.Clone(source, new Hashtable(new ReferenceComparer())));
			}

			/// <summary>
			/// Make a clone of the specified object
			/// All the object's references are also cloned.
			/// </summary>
			/// <param name="source"></param>
			/// <param name="objectGraph"></param>
			/// <returns>A clone of the specified object</returns>
			private static object Clone(object source, Hashtable objectGraph)
			{
				if(source == null)
				{
					return null;
				}

				// if the object has already been copied we can simply return the copy
				if (objectGraph.ContainsKey(source))
				{
					return (objectGraph[source]);
				}

				// test if the object is an array
				Type type=source.GetType();

				if (type.IsArray)
				{
					return CloneArray(source as System.Array, objectGraph);
				}
				object theClone=null;

				// Delegates are cloned shallowly, so the clone still invokes the same targets.
				if (typeof(System.MulticastDelegate).IsAssignableFrom(type))
				{
					theClone = ((MulticastDelegate)source).Clone();
				}
				else if (source is string) theClone = (source as string);
				else if (source is IntPtr || source is int)
				{
					theClone = source;
				}
				else if (source is short)
				{
					theClone = (short)source;
				}
				else if (source is long)
				{
					theClone = (long)source;
				}
				else if (source is float)
				{
					theClone = (float)source;
				}
				else if (source is double)
				{
					theClone = (double)source;
				}
				else if (source is decimal)
				{
					theClone = (decimal)source;
				}
				else if (source is byte)
				{
					theClone = (byte)source;
				}
				else if (source is sbyte)
				{
					theClone = (sbyte)source;
				}
				else if (source is ulong)
				{
					theClone = (ulong)source;
				}
				else if (source is uint)
				{
					theClone = (uint)source;
				}
				else if (source is ushort)
				{
					theClone = (ushort)source;
				}
				else if(source is Point)
				{
					theClone = (Point)source;
				}
				else
				{
					// MemberwiseClone is registered before the fields are walked so that cycles
					// back to this object reuse the clone.
					theClone = CreateMemberwizeClone(source);

					//add the cloned object to the object graph
					objectGraph.Add(source, theClone);

					//iterate through the fields and clone them one by one
					for(; type != null; type = type.BaseType)
					{
						foreach(FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
						{
                            object fieldValue = field.GetValue(source);
							
							if(fieldValue != null)
							{
								if (objectGraph.ContainsKey(fieldValue))
								{
									fieldValue = objectGraph[fieldValue];
								}
								else
								{
									fieldValue = CloneUtil.Clone(fieldValue, objectGraph);
								}
							}

							field.SetValue(theClone, fieldValue);
						}
					}
				}

				return (theClone);
			}

			/// <summary>
			/// Create a shallow clone of the specified object
			/// </summary>
			/// <param name="obj">The instance you wish to have a shallow copy made of</param>
			/// <returns>An object with the same type that is a shallow copy of the 
			/// object specified</returns>
			private static object CreateMemberwizeClone(object obj)
			{
				if(obj == null)
				{
					throw new ArgumentNullException("obj");
				}

				Type type = obj.GetType();

				// first get the target type's MemberwiseClone method
				return type.InvokeMember
				(
					"MemberwiseClone",
					BindingFlags.Instance | BindingFlags.InvokeMethod | BindingFlags.NonPublic,
					null,
					obj,
					null
					);
			}

		#endregion

		#region public CloneArray

			/// <summary>
			/// Clones an array
			/// </summary>
			/// <param name="source">The array to clone</param>
			/// <returns>The cloned array as a reference to a System.Array-object </returns>
			public static System.Array CloneArray(System.Array source)
			{
				if (!CloneUtilPermission.IsUnrestricted()) { throw new ApplicationException ("Access Denied. CloneUtil has unsuficcient ReflectionPermission to complete the operation."); }

				return CloneArray(source, new Hashtable(new ReferenceComparer()));
			}

			/// <summary>
			/// Clones an array and its references
			/// </summary>
			/// <param name="source">The array to clone</param>
			/// <param name="objectGraph">A list of objects already cloned in this object graph</param>
			/// <returns>The cloned array as a reference to a System.Array-object </returns>
			private static System.Array CloneArray(System.Array source, Hashtable objectGraph)
			{
				// Array.Clone makes a shallow copy; its elements are then swapped for deep clones
				// in place.
				System.Array clone = source.Clone() as Array;
				// Registered before the elements so an array that contains itself resolves to the
				// clone.
				objectGraph.Add(source, clone);

				//... iterate the array and replace references with clones.
				CloneAndReplaceArrayItems(clone, null, objectGraph); 
   
				return clone;
			}
		#endregion
		
		#region private CloneAndReplaceArrayItems
		
			/// <summary>
			/// use to iterate an j-dimensional array (cast 
			/// the cloned object to an System.Array object), 
			/// set indices to null.
			/// only clone ref-objects.
			/// </summary>
			/// <param name="sourceAndTarget"></param>
			/// <param name="indices"></param>
			/// <param name="objectGraph">A list of objects already cloned in this object graph</param>
			private static void CloneAndReplaceArrayItems(Array sourceAndTarget, int[]indices, Hashtable objectGraph)
			{
				// Depth of the current recursion; indices holds the fixed positions of the outer
				// dimensions.
				int dim = 0;
				if(indices != null) 
					dim = indices.Length;
				
				//initialize an array of length dim + 1:
				int[] newIndexArr = new int[dim+1];
				//... and copy old indices to new array:
				if(dim > 0) 
					Array.Copy(indices,0,newIndexArr,0,indices.Length);
			
				//iterate through the array at the current dimension
				for (int i = 0; i < sourceAndTarget.GetLength (dim); i++)
				{
					//look at current position of a given dimension:
					newIndexArr[dim]=i;

					//check if we have reached the last dimension:
					if(dim + 1 == sourceAndTarget.Rank)
					{
						// get the current elmenet at the current position
						object currentItem = sourceAndTarget.GetValue (newIndexArr);
						// clone the current element and all it's decendants
						object cloneItem = Clone (currentItem, objectGraph);
						// set the clone in the current position inthe cloned array
						sourceAndTarget.SetValue(cloneItem, newIndexArr);
					}
					else
					{
						// Fixes one more index and recurses until every dimension of the array is
						// covered.
						CloneAndReplaceArrayItems(sourceAndTarget, newIndexArr, objectGraph);
					}
				}
			}
			
		#endregion

		#region public IsEqual

			/// <summary>
			/// Determines whether two objects are of the same content or not.
			/// </summary>
			/// <param name="a">An object</param>
			/// <param name="b">An object to compare with</param>
			/// <returns>Returns true if the objects are equal, e.i. they are of the same 
			/// type and contents, false otherwise.</returns>
			public static bool IsEqual(object a, object b)
			{
				if (!CloneUtilPermission.IsUnrestricted()) { throw new ApplicationException ("Access Denied. CloneUtil has unsuficcient ReflectionPermission to complete the operation."); }

				return (CloneUtil.IsEqual(a, b, new Hashtable(new ReferenceComparer())));
			}

			/// <summary>
			/// Determines whether two objects are of the same content or not.
			/// </summary>
			/// <param name="a">An object</param>
			/// <param name="b">An object to compare with</param>
			/// <param name="objectGraph">A list of objects already compared</param>
			/// <returns>Returns true if the objects are equal, e.i. they are of the same 
			/// type and contents, false otherwise.</returns>
			private static bool IsEqual(object a, object b, Hashtable objectGraph)
			{
				// test for null
				if (a == null && b == null) { return true; }
				if (a == null || b == null) { return false; }

				// the type must be the same both objects must represent same thing
				Type type = a.GetType();
				if (type != b.GetType()) { return false; }

				// test deeper if the 
				if (a is string) { return ((string)a).Equals((string)b); }
				// Value types use their own Equals, so their fields are not compared member by
				// member.
				if (a is System.ValueType) { return ((System.ValueType)a).Equals((System.ValueType)b); }

				// if we came all the way to this place we have a complex type
				// i.e. an object that needs to be checked deeper to determined 
				// if it is identical to the other object or not.
				// Each A object maps to the set of B objects it has been paired with. A pair met
				// again (shared or cyclic references) counts as equal; a new partner is compared.
				Hashtable partners = objectGraph[a] as Hashtable;
				if (partners == null) { partners = new Hashtable(new ReferenceComparer()); objectGraph.Add(a, partners); }
				if (partners.ContainsKey(b)) { return true; }
				partners.Add(b, null);
			
				// traverse any array and compare how it's member variable object.
				//test if the fields a arrays
				if (type.IsArray)
				{
					return (CloneUtil.IsEqual(a as Array, b as Array, objectGraph));
				}

				// traverse all members variables of the complex type and it's base types
				for (; type != null; type = type.BaseType)
				{
					foreach(FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
					{
						object fieldValueA = field.GetValue(a);
						object fieldValueB = field.GetValue(b);
						// Every field is compared; a pair already compared is taken as equal by
						// the call, which ends cycles.
						if (!IsEqual (fieldValueA, fieldValueB, objectGraph) )
						{
							// One of the member references is not equal
							return false;
						}
					}
				}
				// if we come all the way here all members are evaluated, return true
				return true;
			}
			
			/// <summary>
			/// Determines whether two arrays equal each other in structure and content
			/// </summary>
			/// <param name="a">An array</param>
			/// <param name="b">An array to compare with</param>
			/// <param name="objectGraph">A list of objects already compared</param>
			/// <returns>Returns true if the arrays are equal, e.i. they are of the same 
			/// type and contents, false otherwise.</returns>
			private static bool IsEqual(System.Array a, System.Array b, Hashtable objectGraph)
			{
				// They must be of the same length
				if (a.Length != b.Length) 
				{
					return false;
				}
				// They must have the same get the same number of dimensions
				if (a.Rank != b.Rank) 
				{
					return false;
				}
				// Same length and rank still allow different shapes, for example 2x3 and 3x2, so
				// each dimension length is checked again.
				return CloneUtil.IsEqual(a, b, null, objectGraph);
			}

			/// <summary>
			/// Determines whether two arrays equal each other in structure and content
			/// </summary>
			/// <param name="a">An array</param>
			/// <param name="b">An array to compare with</param>
			/// <param name="indices">A list of indices for the positions in an array to compare on this level</param>
			/// <param name="objectGraph">A list of objects already compared</param>
			/// <returns>Returns true if the arrays are equal, e.i. they are of the same 
			/// type and contents, false otherwise.</returns>
			private static bool IsEqual(System.Array a, System.Array b, int[] indices, Hashtable objectGraph)
			{
				// Find out on what dimension the array is 
				int dim = 0;
				if(indices != null) 
					dim = indices.Length;

				// If the dimension size differs they are not the same
				if (a.GetLength(dim) != b.GetLength(dim)) 
				{
					return false;
				}
				
				//initialize an array of length dim + 1:
				int[] newIndexArr = new int[dim+1];
				//... and copy old indices to new array:
				if(dim > 0) 
					Array.Copy(indices,0,newIndexArr,0,indices.Length);
			
				// Examine all elements on the current dimension
				for (int i = 0; i < a.GetLength (dim); i++)
				{
					//look at current position of a given dimension:
					newIndexArr[dim]=i;

					// check if we have reached the deepest dimension
					if(dim + 1 == a.Rank)
					{
						// get the current elements at the current position
						object currentItemA = a.GetValue (newIndexArr);
						object currentItemB = b.GetValue (newIndexArr);
						// examine if the elements are identical
						if (!CloneUtil.IsEqual (currentItemA, currentItemB, objectGraph) )
						{
							// If not, return false - they are not the same
							return false;
						}
					}
					else
					{
						// Examine the next deeper dimension
						if (!CloneUtil.IsEqual (a, b, newIndexArr, objectGraph) )
						{
							// If at least one of them fail they are note the same
							return false;
						}
					}
				}
				// If we have made it all the way to here the arrays must be the same - true.
				return true;
			}

		#endregion

		#region private static ReflectionPermission CloneUtilPermission

		private static ReflectionPermission CloneUtilPermission =
			new ReflectionPermission(ReflectionPermissionFlag.AllFlags);

		#endregion
	}
}
