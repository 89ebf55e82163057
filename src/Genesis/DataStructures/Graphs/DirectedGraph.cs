using UnityEngine;
using System.Collections.Generic;

namespace Genesis.DataStructures.Graphs
{
	/**
	 * Implementation of a directed graph, where nodes are allowed to have exit connection to other nodes.
	 * There is no guarantee that the entire graph is connected!
	 */
	public partial class DirectedGraph
	{
		/// <summary>
		/// Root of traversal; nodes unreachable from it are not visited by GetAllNodeData.
		/// </summary>
		private GraphNode		m_oStartNode		= null;						/**< The start node */
		/// <summary>
		/// Stores IDs only, so each node counts once whatever its connections.
		/// </summary>
		private List<int>		m_loNodes			= null;						/**< List of nodes in the graph */

		public DirectedGraph( GraphNode oStartNode )
		{
			m_oStartNode = oStartNode;

			m_loNodes = new List<int>();
			// Dereferences the start node, so it must not be null.
			m_loNodes.Add(m_oStartNode.NodeID);
		}
		
		/**
		 * Gets the start node of the graph
		 */
		public GraphNode StartNode	{ get { return m_oStartNode; } }



		/**
		 * Connects two nodes
		 * \param oFromNode First node
		 * \param oToNode Second node
		 * \param sKey Keyword used to set the connection
		 */
		public void ConnectNode( GraphNode oFromNode, GraphNode oToNode, string sKey )
		{
			// Throws if oFromNode already has a connection with this key.
			oFromNode.AddConnection( sKey, oToNode );

			if (!m_loNodes.Contains(oToNode.NodeID))
			{
				// Duplicate IDs are skipped, so connecting the same target twice adds it once.
				m_loNodes.Add(oToNode.NodeID);
			}
		}


		/*
		 * Collects the data of the nodes in the graph, starting from the start node
		 * \return All the node data collected from the graph
		 */
		public List<object> GetAllNodeData()
		{
			//Build a list of data, starting at the start node with no visited nodes
			List<object> loResult = new List<object>();
			// A fresh visited list is passed each call so repeated calls collect the same data.
			GetNodeData( m_oStartNode, loResult, new List<int>() );
			return loResult;
		}
	}
}
