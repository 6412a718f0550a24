/*
 * Lays out a detail view in horizontal columns: a node column, then link, connection and service
 * columns for forward traffic, a gap, and the same columns mirrored for reverse traffic. Each
 * element carries a BanwidthLinkTag read through the "MyBanwidthLinkTags" provider. DoLayout first
 * scans the tagged nodes to build three maps: a parent to its child elements, a source dcn to its
 * paired dcn, and a source end to its partner end. During that scan it widens columns for
 * bandwidth and label length. It then stacks heights for connections and links, lets InitXY turn
 * the final widths into column X positions, and places dcn, service, connection, link and node
 * entries, writing each position and height back into the tags. A last pass reroutes overview
 * edges and stores the graph's bounding box in every tag.
 */
using System;
using System.Collections.Generic;
using yWorks.yFiles.Algorithms;
using yWorks.yFiles.Algorithms.Geometry;
using yWorks.yFiles.Layout;
using yWorks.yFiles.Util.Geom;

namespace BELROBEX.EvveLia
{
    public class MyDetailLinkLayouter : ILayouter
    {
        public const int SERVICEMARGIN = 20; //服务的边距
        public const int CONNECTIONMARGIN = 40; //Connection的边距
        public const int CONNECTIONPADDING = 10; //Connection的首尾与内部服务的边距
        public const int LINKPADDING = 30; //Link的首尾与内部Connection的边距
        public const double SCALE = 1; //缩放比

        #region 一堆变量

        /// <summary>
        /// Set to 180 in the constructor and never changed, so every forward column is measured
        /// from this X.
        /// </summary>
        private readonly double nodeStartX; //node的起始X
        private double nodeLinkMarginX; //node与link之间的对齐距离
        private double linkWidth; //link的宽度
        private double linkReverseWidth; //links的宽度
        private double connWidth; //connection的宽度
        private double connReverseWidth; //connections的宽度
        private double serviceWidth; //service的宽度
        private double serviceReverseWidth; //services的宽度
        private double xMargin; //不同方向link，connection之间的对齐距离
        private double linkStartX; //link的起始X
        private double connStartX; //connection的起始X
        private double serviceStartX; //service的起始X
        private double nodeReverseStartX; //reverse node的起始X
        private double linkReverseStartX; //reverse link的起始X
        private double connReverseStartX; //reverse connection的起始X
        private double serviceReverseStartX; //reverse service的起始X

        #endregion

        /// <summary>
        /// Vertical gap between stacked services; SCALE is 1, so this is 20, and ConnMarginY,
        /// ConnPaddingY and LinkPaddingY likewise come out as 40, 10 and 30.
        /// </summary>
        public double ServiceMarginY
        {
            get { return SERVICEMARGIN*SCALE; }
        }


        public double ConnMarginY
        {
            get { return CONNECTIONMARGIN*SCALE; }
        }

        public double ConnPaddingY { get { return CONNECTIONPADDING * SCALE; } }

        public double LinkPaddingY { get { return LINKPADDING * SCALE; } }

        /***
         * 实时图例宽度控件计算出来的带宽/图形控件计算出来的带宽=比例因子
         */
        public double BandwidthScale { get; set; }

        /// <summary>
        /// Starts every width at 200 and calls InitXY so the start X fields hold usable values
        /// before the first DoLayout; DoLayout later resets these widths to 300 and recomputes
        /// them.
        /// </summary>
        public MyDetailLinkLayouter()
        {
            nodeStartX = 180;
            nodeLinkMarginX = 200;
            linkWidth = 200;
            linkReverseWidth = 200;
            connWidth = 200;
            connReverseWidth = 200;
            serviceWidth = 200;
            serviceReverseWidth = 200;
            xMargin = 500;
            InitXY();

            // A scale of 1 makes ConvertBandwidth return each tag's bandwidth unchanged.
            BandwidthScale = 1;
        }

        /***
         * 初始化XY
         */
        private void InitXY()
        {
            // Chains the columns left to right, each start being the previous start plus its
            // width: node, link, connection, service, then xMargin, then reverse service,
            // connection, link and node. With DoLayout's 300 widths, 300 margin and 500 xMargin
            // the starts are link 480, connection 780, service 1080, reverse service 1880, reverse
            // connection 2180, reverse link 2480 and reverse node 3080. The start fields are only
            // assigned here, so this must run again after any width or margin changes.
            linkStartX = nodeStartX + nodeLinkMarginX;
            connStartX = linkStartX + linkWidth;
            serviceStartX = connStartX + connWidth;
            serviceReverseStartX = serviceStartX + serviceWidth + xMargin;
            connReverseStartX = serviceReverseStartX + serviceReverseWidth;
            linkReverseStartX = connReverseStartX + connReverseWidth;
            nodeReverseStartX = linkReverseStartX + linkReverseWidth + nodeLinkMarginX;
        }

        /// <summary>
        /// Turns a tag's bandwidth into drawing units by dividing by BandwidthScale; for example,
        /// bandwidth 600 with scale 2 gives 300.
        /// </summary>
        private double ConvertBandwidth(BanwidthLinkTag bandwidthTag)
        {
            // A zero scale would divide by zero, so in that case the bandwidth is used as is.
            if (BandwidthScale == 0)
                return bandwidthTag.Bandwidth*SCALE;

            return (bandwidthTag.Bandwidth/BandwidthScale)*SCALE;
        }

        /// <summary>
        /// Accepts any graph; a graph lacking the tag provider is handled by DoLayout returning
        /// early.
        /// </summary>
        public bool CanLayout(LayoutGraph graph)
        {
            return true;
        }

        public void DoLayout(LayoutGraph graph)
        {
            #region 细节布局

            //定义link，connection和service每层画布的宽度
            linkWidth = 300;
            // Widths and margins restart from fixed minimums on every call, so growth from an
            // earlier layout does not carry over; all code below only enlarges them through
            // Math.Max.
            linkReverseWidth = 300;
            connWidth = 300;
            connReverseWidth = 300;
            serviceWidth = 300;
            serviceReverseWidth = 300;

            nodeLinkMarginX = 300;
            xMargin = 500;

            IDataProvider ivanTag = graph.GetDataProvider("MyBanwidthLinkTags");
            // Without the tag provider nothing is placed, though the widths above have already
            // been reset.
            if (ivanTag == null)
                return;

            // Every key in these maps is a source node. connDictionary lists the children of each
            // node, link and connection. dcDictionary pairs a source dcn with a non-source dcn on
            // the same side. nodeDictionary pairs a source element with the non-source node
            // sharing its element, parent and side, which the placement passes put at the far edge
            // of the same column.
            Dictionary<Node, List<Node>> connDictionary = new Dictionary<Node, List<Node>>();
            Dictionary<Node, Node> dcDictionary = new Dictionary<Node, Node>();
            Dictionary<Node, Node> nodeDictionary = new Dictionary<Node, Node>();


            //把带宽流量设置到节点上
            foreach (Node node in graph.Nodes)
            {
                #region --给其他节点赋值带宽流量

                BanwidthLinkTag btag1 = ivanTag.Get(node) as BanwidthLinkTag;

                // Only source tags drive the scan; non-source nodes are reached only as partners
                // found by the inner loops.
                if (btag1 == null || !btag1.IsSource)
                    continue;

                if (btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eNode ||
                    btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eLink ||
                    btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eConnection)
                {
                    // Children are other source tags on the same side (equal Reverse) whose parent
                    // element equals this element; a node already listed is not added twice.
                    List<Node> childNode = new List<Node>();
                    Node dcnNode = null;
                    foreach (Node node2 in graph.Nodes)
                    {
                        BanwidthLinkTag btag2 = ivanTag.Get(node2) as BanwidthLinkTag;
                        if (btag2 == null)
                            continue;

                        if (btag2.IsSource)
                        {
                            // For a link, a same-side source dcn is held apart instead of going
                            // through the child test; if several match, the last one in
                            // graph.Nodes order is kept.
                            if (btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eLink &&
                                btag2.EdgeType == BanwidthLinkTag.EnumEdgeType.eDcn && btag1.Reverse == btag2.Reverse)
                            {
                                //link的子节点为dcn
                                dcnNode = node2;
                            }
                            else if (Equals(btag1.ItsElement, btag2.ItsParentElement) && btag1.Reverse == btag2.Reverse &&
                                !childNode.Contains(node2))
                            {
                                childNode.Add(node2);
                            }
                        }
                    }

                    // Only link entries can set dcnNode, so only their lists get this insertion.
                    if (dcnNode != null)
                    {
                        //link需要插入在列表最开头
                        childNode.Insert(0, dcnNode);
                    }

                    // Every source node, link and connection gets an entry, even with an empty
                    // list; later passes skip connections whose list is empty.
                    connDictionary.Add(node, childNode);
                }


                if (btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eDcn)
                {
                    //dcn和dcn之间连线
                    foreach (Node node2 in graph.Nodes)
                    {
                        BanwidthLinkTag btag2 = ivanTag.Get(node2) as BanwidthLinkTag;
                        if (btag2 == null)
                            continue;
                        // Pairs the source dcn with the first non-source dcn on the same side; the
                        // ContainsKey test keeps that first match, so Add never meets a duplicate
                        // key.
                        if (!btag2.IsSource && btag2.EdgeType == BanwidthLinkTag.EnumEdgeType.eDcn &&
                            btag1.Reverse == btag2.Reverse && !dcDictionary.ContainsKey(node))
                        {
                            dcDictionary.Add(node, node2);
                        }
                    }
                }

                foreach (Node node2 in graph.Nodes)
                {
                    BanwidthLinkTag btag2 = ivanTag.Get(node2) as BanwidthLinkTag;
                    if (btag2 == null)
                        continue;
                    // The partner must share element, parent element and side with the source; as
                    // above, the first match wins, and any element type can get one.
                    if (!btag2.IsSource && Equals(btag1.ItsElement, btag2.ItsElement) &&
                        Equals(btag1.ItsParentElement, btag2.ItsParentElement) && btag1.Reverse == btag2.Reverse &&
                        !nodeDictionary.ContainsKey(node))
                    {
                        nodeDictionary.Add(node, node2);
                    }
                }


                //计算节点的范围

                if (btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eConnection)
                {
                    //加上文字所占宽度
                    double textMarginX = btag1.ItsElement.GetElementName().ToCharArray().Length*26;
                    // A connection column on its side widens to the larger of the scaled bandwidth
                    // and 26 units per name character; for example, a 15-character name needs 390
                    // and beats the 300 minimum.
                    if (btag1.Reverse)
                    {
                        connReverseWidth = Math.Max(connReverseWidth, ConvertBandwidth(btag1));
                        connReverseWidth = Math.Max(connReverseWidth, textMarginX);
                    }
                    else
                    {
                        connWidth = Math.Max(connWidth, ConvertBandwidth(btag1));
                        connWidth = Math.Max(connWidth, textMarginX);
                    }
                }
                // Service columns widen by the same rule as connection columns.
                if (btag1.EdgeType == BanwidthLinkTag.EnumEdgeType.eService)
                {
                    //加上文字所占宽度
                    double textMarginX = btag1.ItsElement.GetElementName().ToCharArray().Length*26;
                    if (btag1.Reverse)
                    {
                        serviceReverseWidth = Math.Max(serviceReverseWidth, ConvertBandwidth(btag1));
                        serviceReverseWidth = Math.Max(serviceReverseWidth, textMarginX);
                    }
                    else
                    {
                        serviceWidth = Math.Max(serviceWidth, ConvertBandwidth(btag1));
                        serviceWidth = Math.Max(serviceWidth, textMarginX);
                    }
                }

                #endregion
            }

            //设置connection的高度，设置link的高度
            foreach (KeyValuePair<Node, List<Node>> keyValuePair in connDictionary)
            {
                BanwidthLinkTag btag = ivanTag.Get(keyValuePair.Key) as BanwidthLinkTag;
                // A connection's height stacks its children: each scaled bandwidth plus
                // ServiceMarginY, less one trailing margin, plus ConnPaddingY above and below.
                if (btag != null && btag.EdgeType == BanwidthLinkTag.EnumEdgeType.eConnection &&
                    keyValuePair.Value.Count != 0)
                {
                    double edgeHeight = 0;
                    foreach (Node node in keyValuePair.Value)
                    {
                        BanwidthLinkTag btag2 = ivanTag.Get(node) as BanwidthLinkTag;
                        if (btag2 != null)
                        {
                            edgeHeight += ConvertBandwidth(btag2);
                            edgeHeight += ServiceMarginY;
                        }
                    }
                    // Example: services of 100 and 60 give 100+20+60+20-20+2*10 = 200.
                    btag.EdgeHeight = edgeHeight - ServiceMarginY + ConnPaddingY*2;
                }

                // A link's height sums the EdgeHeight already stored on each child tag, adding
                // ConnMarginY after each child with a non-zero height. Children are read as they
                // stand: a connection counts with its new height only if its entry was handled
                // earlier in this loop, and dcn heights are not yet set by this call.
                if (btag != null && btag.EdgeType == BanwidthLinkTag.EnumEdgeType.eLink)
                {
                    double edgeHeight = 0;
                    foreach (Node node in keyValuePair.Value)
                    {
                        BanwidthLinkTag btag2 = ivanTag.Get(node) as BanwidthLinkTag;
                        if (btag2 != null)
                        {
                            edgeHeight += btag2.EdgeHeight;

                            if (btag2.EdgeHeight != 0)
                            {
                                edgeHeight += ConnMarginY;
                            }
                        }
                    }
                    // One trailing margin is dropped and LinkPaddingY added on both sides; for
                    // example, children of 200 and 150 give 200+40+150+40-40+2*30 = 410.
                    btag.EdgeHeight = edgeHeight - ConnMarginY + LinkPaddingY*2;


                    //设置link的宽度，让他与connection等宽
                    if (btag.Reverse)
                    {
                        // The link column becomes at least EdgeHeight/1.8 wide, and the connection
                        // and service columns at least half of that; for example, height 1440
                        // gives link width 800, so those columns grow to 400.
                        linkReverseWidth = Math.Max(linkReverseWidth, btag.EdgeHeight/1.8);
                        connReverseWidth = Math.Max(connReverseWidth, linkReverseWidth/2);
                        serviceReverseWidth = Math.Max(serviceReverseWidth, linkReverseWidth/2);
                    }
                    else
                    {
                        // The forward side also raises the node-to-link margin and the gap between
                        // the two sides to half the link width; with width 800, nodeLinkMarginX
                        // becomes 400 while xMargin stays 500.
                        linkWidth = Math.Max(linkWidth, btag.EdgeHeight/1.8);
                        connWidth = Math.Max(connWidth, linkWidth/2);
                        serviceWidth = Math.Max(serviceWidth, linkWidth/2);
                        nodeLinkMarginX = Math.Max(nodeLinkMarginX, linkWidth/2);
                        xMargin = Math.Max(xMargin, linkWidth/2);
                    }
                }
            }

            //dcn
            foreach (KeyValuePair<Node, Node> keyValuePair in dcDictionary) //dcn和dcn之间的线
            {
                // A source dcn's height is its own scaled bandwidth; the placement loop below sets
                // the same value again and copies it to the partner.
                BanwidthLinkTag btag = ivanTag.Get(keyValuePair.Key) as BanwidthLinkTag;
                if (btag != null)
                {
                    btag.EdgeHeight = ConvertBandwidth(btag);
                }
            }


            //初始化XY
            InitXY();

            //connection
            double connY = 0;
            // linkY starts at 0, so an eNode entry handled before any link entry is centred at y
            // 0.
            double linkY = 0;
            int connIndex = 0;
            Node link = null;
            Node reversedLink = null;
            // maxLinkHeight keeps the largest summed child height of any link, before padding, and
            // later offsets the reverse link edge's bend. serviceHeight keeps the scaled bandwidth
            // of the last dcn placed and feeds the link y below.
            double maxLinkHeight = 0;
            double serviceHeight = 0;
            // Both ends of a dcn pair share one y, 300 - ConnMarginY - bandwidth/2, so bandwidth
            // 80 gives 220. The source sits at the connection column start (or the reverse service
            // column start), and the partner one connection width plus one service width further
            // right. The start X values come from the InitXY call before this loop, so they
            // already include the widths grown earlier.
            foreach (KeyValuePair<Node, Node> keyValuePair in dcDictionary)
            {
                BanwidthLinkTag btag1 = ivanTag.Get(keyValuePair.Key) as BanwidthLinkTag;
                BanwidthLinkTag btag2 = ivanTag.Get(keyValuePair.Value) as BanwidthLinkTag;

                if (btag1 != null && btag2 != null)
                {
                    serviceHeight = ConvertBandwidth(btag1);
                    double y = 300 - ConnMarginY - serviceHeight/2;
                    //设置link和connection重合的XY
                    var startX = btag1.Reverse ? serviceReverseStartX : connStartX; //检测是否发生相反的变化
                    var addX = btag1.Reverse ? connReverseWidth + serviceReverseWidth : connWidth + serviceWidth;
                    Node node = keyValuePair.Key;
                    var point = new YPoint(startX, y);
                    graph.SetLocation(node, point);
                    btag1.NodeSourceLocation = point;

                    btag1.EdgeHeight = serviceHeight;

                    Node node2 = keyValuePair.Value;
                    var point2 = new YPoint(startX + addX, y);
                    graph.SetLocation(node2, point2);
                    btag2.EdgeHeight = btag1.EdgeHeight;
                    btag2.NodeSourceLocation = point2;
                }
            }


            //service
            foreach (KeyValuePair<Node, List<Node>> keyValuePair in connDictionary)
            {
                BanwidthLinkTag btag = ivanTag.Get(keyValuePair.Key) as BanwidthLinkTag;

                if (btag != null && btag.EdgeType == BanwidthLinkTag.EnumEdgeType.eConnection &&
                    keyValuePair.Value.Count != 0)
                {
                    // Connections stack downward from y 300: the first starts there, and each
                    // later one starts ConnMarginY plus two ConnPaddingY (60) below where the
                    // previous one ended. connY returns to 0 at each link entry, so connections
                    // after a link start again at 300.
                    connY += connY == 0 ? 300 : ConnMarginY + ConnPaddingY*2;
                    // tempConnWidth becomes the start y plus half the first service's bandwidth;
                    // subtracting that half again later gives back the connection's start y.
                    double tempConnWidth = connY;

                    //宽度的中线
                    double middleYOfConnWidth = connY;
                    double connHeight = 0;
                    double paddingHeight = 0;
                    bool tempSign = false; //判断是否为多个服务
                    // These locals shadow the fields of the same name, so this. is needed to reach
                    // the column values; each service picks its column from its own Reverse flag,
                    // not the connection's.
                    double serviceStartX = this.serviceStartX;

                    foreach (Node node in keyValuePair.Value)
                    {
                        BanwidthLinkTag btag2 = ivanTag.Get(node) as BanwidthLinkTag;
                        if (btag2 != null)
                        {
                            connHeight = ConvertBandwidth(btag2);
                            if (!tempSign)
                            {
                                tempSign = true;
                                paddingHeight = connHeight;
                                tempConnWidth += paddingHeight/2;
                            }

                            // connY moves down half the bandwidth to the placement y, then another
                            // half plus ServiceMarginY. From connY 300 with services of 100 and
                            // 60, they are placed at 350 and 450, and connY ends at 500.
                            connY += connHeight/2;

                            middleYOfConnWidth = connY;

                            serviceStartX = btag2.Reverse ? serviceReverseStartX : this.serviceStartX;

                            double serviceWidth = btag2.Reverse ? serviceReverseWidth : this.serviceWidth;

                            //service位置设置
                            YPoint newPoint = new YPoint(serviceStartX, connY);
                            graph.SetLocation(node, newPoint);
                            btag2.NodeSourceLocation = newPoint;

                            //如果和node重合
                            if (nodeDictionary.ContainsKey(node))
                            {
                                //service和node的重合部分设置
                                YPoint newPoint2 = new YPoint(serviceStartX + serviceWidth, connY);
                                // A service's partner goes to the right edge of that service's
                                // column at the same y and takes the service's height.
                                graph.SetLocation(nodeDictionary[node], newPoint2);
                                BanwidthLinkTag tempBTag2 =
                                    ivanTag.Get(nodeDictionary[node]) as BanwidthLinkTag;
                                if (tempBTag2 != null)
                                {
                                    tempBTag2.EdgeHeight = connHeight;
                                    tempBTag2.NodeSourceLocation = newPoint2;
                                }
                            }

                            connY += connHeight/2;
                            connY += ServiceMarginY;
                            btag2.EdgeHeight = connHeight;
                        }
                    }
                    // The trailing margin is removed, so connY marks the bottom of the last
                    // service (480 in the example), from which the next connection starts.
                    connY -= ServiceMarginY;

                    //连接线缩成一点
                    var tempServicesStartY = tempConnWidth - paddingHeight/2;
                    // The connection is placed midway between the first service's top and the last
                    // service's bottom. middleYOfConnWidth and connHeight still hold the last
                    // service's y and bandwidth; in the example, (300 + 480) / 2 = 390.
                    var tempServicesEndY = middleYOfConnWidth + connHeight/2;
                    var tempConnMarginY = tempServicesStartY + (tempServicesEndY - tempServicesStartY)/2;
                    var connStartX = btag.Reverse ? connReverseStartX : this.connStartX;

                    double connWidth = btag.Reverse ? connReverseWidth : this.connWidth;
                    var newPoint3 = new YPoint(connStartX, tempConnMarginY);

                    graph.SetLocation(keyValuePair.Key, newPoint3);

                    btag.NodeSourceLocation = newPoint3;

                    // This replaces the stacked height computed earlier. It is the connection's
                    // own scaled bandwidth, plus one ServiceMarginY per gap between services, plus
                    // padding on both sides; bandwidth 160 with two services gives 160+20+20 =
                    // 200.
                    btag.EdgeHeight = ConvertBandwidth(btag) + (keyValuePair.Value.Count - 1)*ServiceMarginY +
                                      ConnPaddingY*2;

                    //加上重合部分
                    if (nodeDictionary.ContainsKey(keyValuePair.Key))
                    {
                        //service和node的重合部分设置
                        YPoint newPoint2 = new YPoint(connStartX + connWidth, tempConnMarginY);
                        // The connection's partner sits at the right edge of its column at the
                        // same y and shares its height.
                        graph.SetLocation(nodeDictionary[keyValuePair.Key], newPoint2);
                        BanwidthLinkTag tempBTag2 =
                            ivanTag.Get(nodeDictionary[keyValuePair.Key]) as BanwidthLinkTag;
                        if (tempBTag2 != null)
                        {
                            tempBTag2.EdgeHeight = btag.EdgeHeight;
                            tempBTag2.NodeSourceLocation = newPoint2;
                        }
                    }

                    connIndex++;
                }

                #region

                if (btag != null && btag.EdgeType == BanwidthLinkTag.EnumEdgeType.eLink)
                {
                    // The link height is recomputed from the children's current EdgeHeight values,
                    // which by now include the dcn heights and those of connections already
                    // handled in this loop.
                    double tempLinkHeight = 0;

                    bool noneExist = false;

                    foreach (Node node in keyValuePair.Value)
                    {
                        BanwidthLinkTag tempBTag = ivanTag.Get(node) as BanwidthLinkTag;
                        if (tempBTag != null)
                        {
                            tempLinkHeight += tempBTag.EdgeHeight;

                            if (tempBTag.EdgeHeight != 0)
                            {
                                tempLinkHeight += ConnMarginY;
                            }
                            // noneExist is set as soon as one child is not a dcn.
                            if (tempBTag.EdgeType != BanwidthLinkTag.EnumEdgeType.eDcn)
                            {
                                noneExist = true;
                            }
                        }
                    }

                    maxLinkHeight = Math.Max(maxLinkHeight, tempLinkHeight);

                    btag.EdgeHeight = tempLinkHeight - ConnMarginY + LinkPaddingY*2;

                    // With only dcn children, the link shares the dcn y, 300 - ConnMarginY -
                    // serviceHeight/2. Otherwise it is centred on its own height below that band;
                    // for example, serviceHeight 80 and height 500 give 300-40-80-30+250 = 400.
                    if (!noneExist)
                    {
                        linkY = 300 - ConnMarginY - serviceHeight/2;
                    }
                    else
                    {
                        linkY = 300 - ConnMarginY - serviceHeight - LinkPaddingY + btag.EdgeHeight/2;
                    }

                    //link微调
                    var startX = btag.Reverse ? linkReverseStartX : linkStartX; //检测是否发生相反的变化
                    // The link sits at its column start and its partner one link width to the
                    // right on the same y; the partner takes the link's height but gets no
                    // NodeSourceLocation.
                    var addX = btag.Reverse ? linkReverseWidth : linkWidth;
                    graph.SetLocation(keyValuePair.Key, new YPoint(startX, linkY)); //分开设置
                    if (nodeDictionary.ContainsKey(keyValuePair.Key))
                    {
                        graph.SetLocation(nodeDictionary[keyValuePair.Key], new YPoint(startX + addX, linkY));
                        var btag2 = ivanTag.Get(nodeDictionary[keyValuePair.Key])
                            as BanwidthLinkTag;
                        if (btag2 != null)
                        {
                            btag2.EdgeHeight = btag.EdgeHeight;
                        }
                    }
                    connY = 0;
                    connIndex = 0;
                }

                #endregion

                // Node entries are centred with SetCenter at the node column, using the linkY left
                // by the last link entry handled before them. The first node entry is kept in link
                // and any later one in reversedLink, so with more than two the last one wins.
                if (btag != null && btag.EdgeType == BanwidthLinkTag.EnumEdgeType.eNode)
                {
                    var startX = btag.Reverse ? nodeReverseStartX : nodeStartX; //检测是否发生相反的变化
                    graph.SetCenter(keyValuePair.Key, new YPoint(startX, linkY));
                    if (link == null)
                    {
                        link = keyValuePair.Key;
                    }
                    else
                    {
                        reversedLink = keyValuePair.Key;
                    }
                }
            }

            //获取link-reverse edge的距离
            Edge reverseLinkEdge = null;
            // reverseLinkEdge is the edge joining those two node entries, looked up only when both
            // were found.
            if (link != null && reversedLink != null)
            {
                reverseLinkEdge = link.GetEdge(reversedLink);
            }



            // Edges whose value in "MyEdgeCropLength" is a BanwidthOverviewLinkTag are rerouted.
            // The target end is pulled back from the target centre by a quarter of the source
            // bandwidth (at least 200) plus 20: to the left for forward tags, to the right for
            // reverse ones. A single bend is set nodeLinkMarginX further out.
            IDataProvider edgeNewSourceNode = graph.GetDataProvider("MyEdgeCropLength");

            if (edgeNewSourceNode != null)
            {
                foreach (Edge edge in graph.Edges)
                {
                    if (edgeNewSourceNode.Get(edge) is BanwidthOverviewLinkTag)
                    {
                        Node target = edge.Target;
                        Node source = edge.Source;

                        BanwidthLinkTag btag = ivanTag.Get(source) as BanwidthLinkTag;

                        if (btag != null)
                        {
                            // Example: bandwidth 120 gives max(200,120)/4 = 50; bandwidth 600
                            // gives 150.
                            double bandwidth = Math.Max(200, ConvertBandwidth(btag))/4;

                            YPoint newTargetPoint;
                            YPoint newSourcePoint;

                            if (btag.Reverse)
                            {
                                newTargetPoint = new YPoint(graph.GetCenterX(target) + bandwidth + 20,
                                    graph.GetCenterY(target));
                                newSourcePoint = new YPoint(newTargetPoint.X + nodeLinkMarginX,
                                    graph.GetCenterY(source));
                            }
                            else
                            {
                                // Forward example: target centre x 480 with a bandwidth term of 50
                                // gives a target point of 410, and with nodeLinkMarginX 300 the
                                // bend lands at x 110.
                                newTargetPoint = new YPoint(graph.GetCenterX(target) - bandwidth - 20,
                                    graph.GetCenterY(target));
                                newSourcePoint = new YPoint(newTargetPoint.X - nodeLinkMarginX,
                                    graph.GetCenterY(source));
                            }

                            graph.SetTargetPointAbs(edge, newTargetPoint);
                            YList _wallyPointList = new YList();
                            _wallyPointList.Add(new YPoint(newSourcePoint.X, graph.GetCenterY(source)));
                            graph.SetPoints(edge, _wallyPointList);

                            // The reverse link edge ends at the same target point but bends
                            // maxLinkHeight/2 below the source's centre, so its bend sits below
                            // the first edge's bend.
                            if (reverseLinkEdge != null)
                            {
                                graph.SetTargetPointAbs(reverseLinkEdge, newTargetPoint);
                                YList _wallyPointList2 = new YList();
                                _wallyPointList2.Add(new YPoint(newSourcePoint.X,
                                    graph.GetCenterY(source) + maxLinkHeight/2));
                                graph.SetPoints(reverseLinkEdge, _wallyPointList2);
                            }

                            // The bends used the source's centre y before this move; the source is
                            // then centred on the bend x at y 0.
                            graph.SetCenter(source, new YPoint(newSourcePoint.X, 0));
                        }
                    }
                }
            }

            //设置rectangle
            Rectangle rectangle = graph.GetBoundingBox();
            // The bounding box is taken once after all moves, and the same value is stored in
            // every tagged node.
            foreach (Node node in graph.Nodes)
            {
                BanwidthLinkTag tag = ivanTag.Get(node) as BanwidthLinkTag;
                if (tag != null)
                {
                    tag.BoundingBox = rectangle;
                }
            }

            #endregion
        }
    }
}
