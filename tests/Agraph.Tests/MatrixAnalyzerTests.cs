/*
 * Checks MatrixAnalyzer's measures on small undirected chains. Links are set both ways, distances
 * are built, AnalyzeData runs, and then the per-node getters and the HTML overview are compared
 * with values worked out by hand.
 */
using Agraph.Tools;
using Xunit;

namespace Agraph.Tests
{
    /// <summary>
    /// The measures both workspaces colour by and report.
    /// </summary>
    public class MatrixAnalyzerTests
    {
        /// <summary>
        /// Links node i to i + 1 in both directions, so Chain(4) gives the path 0-1-2-3 with three
        /// links.
        /// </summary>
        static MatrixAnalyzer Chain(int nodes)
        {
            MatrixAnalyzer ma = new MatrixAnalyzer(nodes);
            for (int i = 0; i + 1 < nodes; i++)
            {
                ma.SetConnection(true, i, i + 1);
                ma.SetConnection(true, i + 1, i);
            }
            return ma;
        }

        [Fact]
        public void ChainGivesDepthAsymmetryIntegrationAndControl()
        {
            MatrixAnalyzer ma = Chain(4);
            ma.CreateDistanceMatrixUsingVertexList();
            ma.AnalyzeData();

            Assert.False(ma.UnconnectedNodes());
            Assert.Equal(3, ma.GetDistance(0, 3));
            // End node 0 has distances 1, 2 and 3, and inner node 1 has 1, 1 and 2, so the end
            // node is expected at 1.0 and the inner node at a third.
            Assert.Equal(1.0, ma.getRA(0), 6);
            Assert.Equal(1.0 / 3, ma.getRA(1), 6);
            Assert.Equal(1.5, ma.getCV(1), 6);
            Assert.Equal(0.5, ma.getCV(0), 6);
            string summary = ma.HTMLTableOfOverView();
            // The overview prints two decimals with a comma, so 1/3 appears as 0,33.
            Assert.Contains("<td>0,33</td>", summary);
            Assert.Contains("<td>3,00</td>", summary);
        }

        [Fact]
        public void UnreachableAndInactiveNodes()
        {
            MatrixAnalyzer ma = Chain(4);
            ma.SetConnection(false, 2, 3);
            ma.SetConnection(false, 3, 2);
            ma.CreateDistanceMatrixUsingVertexList();
            Assert.True(ma.UnconnectedNodes());

            ma = Chain(4);
            ma.SetConnection(false, 2, 3);
            ma.SetConnection(false, 3, 2);
            // Marking the cut-off node 3 inactive leaves a connected three-node chain, so nothing
            // counts as unconnected, and node 3's overview row shows a dash.
            ma.SetActive(false, 3);
            ma.CreateDistanceMatrixUsingVertexList();
            ma.AnalyzeData();
            Assert.False(ma.UnconnectedNodes());
            Assert.Equal(1.0, ma.getRA(0), 6);
            Assert.Contains("<td>3</td><td>NoName</td><td>-</td>", ma.HTMLTableOfOverView());
        }

        [Fact]
        public void DecimalsAreCutOrPaddedAfterTheComma()
        {
            MatrixAnalyzer ma = new MatrixAnalyzer(1);
            Assert.Equal("3,14", ma.doubleToString(3.14159, 2));
            Assert.Equal("2,50", ma.doubleToString(2.5, 2));
            Assert.Equal("4,00", ma.doubleToString(4, 2));
        }
    }
}
