/*
 * Wraps an array of registered objects together with an IsFinished flag.
 */
using System.Runtime.Serialization;

namespace BriteLix.Interfaces
{
	[DataContract]
	public class RegisteredObjects
	{
		[DataMember]
		public bool IsFinished { get; set; }

		[DataMember]
		public RegisteredObject[] Descriptions { get; set; }
	}
}
