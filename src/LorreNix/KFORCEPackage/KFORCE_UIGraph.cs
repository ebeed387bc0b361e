/*
 * Each frame plots the raw input axis as the graph's X series and the processed axis as its Z
 * series, using y for front-back or x otherwise, and empties both series when disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorreNix.KFORCEPackage
{
	public class KFORCE_UIGraph : MonoBehaviour
	{
		public HeadRotationGraph graph;
		public bool frontBack = false;

		// Update is called once per frame
		void Update()
		{
			graph.AddPointX(frontBack ? KFORCE_Manager.Inputs.GetAxisRaw().y : KFORCE_Manager.Inputs.GetAxisRaw().x);
			graph.AddPointZ(frontBack ? KFORCE_Manager.Inputs.GetAxis().y : KFORCE_Manager.Inputs.GetAxis().x);
		}

		private void OnDisable()
		{
			graph.SetPointsX(new List<float>());
			graph.SetPointsZ(new List<float>());
		}
	}
}
