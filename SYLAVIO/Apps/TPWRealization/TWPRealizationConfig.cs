namespace SYLAVIO.Apps.TPWRealization
{
    /// <summary>
    /// 水三点复现参数: temperatures in °C, times in seconds.
    /// </summary>
    public class TWPRealizationConfig
    {
        /// <summary>
        /// 过冷维持温度: the block is held here until the water in the cell freezes.
        /// </summary>
        public double SuperCoolMaintainingTem { get; set; }

        /// <summary>
        /// 自动内融温度: the block is warmed to this to melt the ice around the thermometer well.
        /// </summary>
        public double AutoMeltTem { get; set; }

        /// <summary>
        /// 内融保持时间
        /// </summary>
        public int AutoMeltTime { get; set; }

        /// <summary>
        /// 维持温度: where the block keeps the cell once the mantle is made.
        /// </summary>
        public double MaintainTem { get; set; }

        /// <summary>
        /// 水三相点温度
        /// </summary>
        public double TPWTem { get; set; }

        /// <summary>
        /// A rise of the PV this large above the lowest supercooled value shows the freeze.
        /// </summary>
        public double FreezeJumpTem { get; set; }

        /// <summary>
        /// Half width of the band around TPWTem that counts as the plateau.
        /// </summary>
        public double PlateauBand { get; set; }

        /// <summary>
        /// 复现平台时间: how long the plateau is kept while the mantle grows.
        /// </summary>
        public int PlateauTime { get; set; }

        public TWPRealizationConfig()
        {
            InitializeConfig();
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public void InitializeConfig()
        {
            SuperCoolMaintainingTem = -8;
            AutoMeltTem = 5;
            AutoMeltTime = 120;
            MaintainTem = 0;
            TPWTem = 0.01;
            FreezeJumpTem = 2;
            PlateauBand = 0.2;
            PlateauTime = 120;
        }
    }
}
