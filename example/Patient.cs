// The patient scene, "3_Patient2": the patient, its stages, tools, teeth and the photo screen.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Patient
	{
		public static void Build()
		{
		}
	}
}
