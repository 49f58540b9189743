/*
 * The setter methods take actions that fill the encode, layout and output parameter models, or
 * functions that supply the preset layouts, the user ids of the mixed video and the room id.
 * BuildMcuRequest returns an McuRequestParaModel, and the two tasks report success as a bool.
 */
using MicroLecturerLive.Models.TRTC;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MicroLecturerLive.IServices
{
    /// <summary>
    /// 混流转码请求的构建器，设置方法返回自身以便链式调用
    /// </summary>
    public interface IMixTranCodeBuilder
    {
        IMixTranCodeBuilder BuilderEncodeParams(Action<EncodeParamsModel> action);

        IMixTranCodeBuilder BuilderLayoutParams(Action<LayoutParamsModel> action);

        IMixTranCodeBuilder BuilderPresetLayout(Func<List<PresetLayoutConfigModel>> action);

        IMixTranCodeBuilder BuilderOutputParams(Action<OutputParamsModel> action);

        IMixTranCodeBuilder SetMixVideoUids(Func<List<string>> action);

        IMixTranCodeBuilder SetRoomId(Func<long> action);

        /// <summary>
        /// 生成混流请求
        /// </summary>
        McuRequestParaModel BuildMcuRequest();

        /// <summary>
        /// 停止混流
        /// </summary>
        Task<bool> StopMixTranCode();

        /// <summary>
        /// 开始或更新混流
        /// </summary>
        Task<bool> UpdateMixTranCode();
    }
}
