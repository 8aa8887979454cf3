/*
 * Disjoint-set structure over the integers 0 to n-1. Find follows parent links up to a root, and
 * Union links the root of the lower tree under the root of the higher one. Heights grow only when
 * two equal-height trees are joined, which keeps trees shallow for the recursive Find.
 */
namespace FastCAD
{
    public class UnionFind
    {
        /// <summary>
        /// parent[i] == i marks a root. Indices outside 0 to n-1 throw IndexOutOfRangeException in
        /// Find and Union.
        /// </summary>
        private int[] parent;

        /// <summary>
        /// 记录每棵树的深度
        /// </summary>
        private int[] heights;

        /// <summary>
        /// 初始化改变父节点和深度数组
        /// </summary>
        /// <param name="n">初始化父节点的个数</param>
        public UnionFind(int n)
        {
            parent = new int[n];
            heights = new int[n];
            for (int i = 0; i < n; i++)
            {
                // 每个数字的父节点对应自身，此时的父节点就是代表点
                parent[i] = i;
                heights[i] = 1;
            }
        }

        /// <summary>
        /// 判断当前两元素是否在一个集合之中，其实就是通过判断根节点是不是同一个，通过递归的方法进行查找
        /// </summary>
        public int Find(int x)
        {
            // 传进的 x 就是传进的索引值，索引值等于元素的值
            return x == parent[x] ? x : Find(parent[x]);
        }

        /// <summary>
        /// 合并时对树进行深度比较，深度小的向深度大的方向合并
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Union(int x, int y)
        {
            // 先找顶级父节点
            int rootX = Find(x);
            int rootY = Find(y);
            // 如果自始至终父节点相同则返回，说明他们已经是一个祖先的
            if (rootX == rootY)
            {
                return;
            }
            // 否则按照合并的规则来分析，大的合并小的
            if (heights[rootX] < heights[rootY])
            {
                // 小根节点X合并大根节点Y
                parent[rootX] = rootY;
            }
            else if (heights[rootX] > heights[rootY])
            {
                // 大根节点合并小根节点
                parent[rootY] = rootX;
            }
            else
            {
                // 深度相同时把Y合并到X，X所在树的高度加一
                parent[rootY] = rootX;
                // Joining two single-element trees, both of height 1, leaves rootX with height 2.
                heights[rootX]++;
            }
        }
    }
}
