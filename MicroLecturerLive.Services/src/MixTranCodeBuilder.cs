/*
 * Builds the request for a stream-mixing (MCU) job through fluent setters, then starts or updates
 * the job, or stops it, over HTTP. The encode, layout, output and request models are created once
 * per instance and changed in place by the Builder callbacks, so repeated calls layer changes onto
 * the same objects. Every BuildMcuRequest returns that same request instance. RoomId stays 0 until
 * SetRoomId is called, and both HTTP calls send it.
 */
using Common.ServiceWeb;
using MicroLecturerLive.IServices;
using Common.CommonLibrary.Extensions;
using Common.Model.JsonBase;
using MicroLecturerLive.Models.TRTC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MicroLecturerLive.Services
{
    public class MixTranCodeBuilder : IMixTranCodeBuilder
    {
        private readonly AbstractServiceBase _serviceClient;
        EncodeParamsModel encodeParamsModel = new EncodeParamsModel();
        LayoutParamsModel layoutParamsModel = new LayoutParamsModel();
        OutputParamsModel outputParamsModel = new OutputParamsModel();
        List<string> mixUserIds = new List<string>();
        McuRequestParaModel mcuRequestParaModel = new McuRequestParaModel();
        public MixTranCodeBuilder(AbstractServiceBase serviceClient)
        {
            _serviceClient = serviceClient;
        }
        /// <summary>
        /// An instance made this way has no service client, so it can build requests but cannot run
        /// StopMixTranCode or UpdateMixTranCode.
        /// </summary>
        public MixTranCodeBuilder() { }
        private long RoomId { get; set; }
        public IMixTranCodeBuilder BuilderEncodeParams(Action<EncodeParamsModel> action)
        {
            action?.Invoke(encodeParamsModel);
            return this;
        }

        public IMixTranCodeBuilder BuilderLayoutParams(Action<LayoutParamsModel> action)
        {
            action?.Invoke(layoutParamsModel);
            return this;
        }
        /// <summary>
        /// Replaces the whole preset list with the callback's result instead of editing the
        /// existing model.
        /// </summary>
        public IMixTranCodeBuilder BuilderPresetLayout(Func<List<PresetLayoutConfigModel>> action)
        {
            layoutParamsModel.PresetLayoutConfig = action.Invoke();
            return this;
        }

        public IMixTranCodeBuilder BuilderOutputParams(Action<OutputParamsModel> action)
        {
            action?.Invoke(outputParamsModel);
            return this;
        }

        /// <summary>
        /// The builder and the layout model share the returned list; a list set earlier is left as
        /// the caller holds it.
        /// </summary>
        public IMixTranCodeBuilder SetMixVideoUids(Func<List<string>> action)
        {
            mixUserIds = action.Invoke();
            layoutParamsModel.MixVideoUids = mixUserIds;
            return this;
        }

        public IMixTranCodeBuilder SetRoomId(Func<long> action)
        {
            RoomId = action.Invoke();
            return this;
        }

        public McuRequestParaModel BuildMcuRequest()
        {
            // The shared models are assigned by reference, so builder calls made after this still
            // change a request already returned.
            mcuRequestParaModel.RoomId = RoomId;
            mcuRequestParaModel.encodeParamsModel = encodeParamsModel;
            mcuRequestParaModel.layoutParamsModel = layoutParamsModel;
            mcuRequestParaModel.OutputParamsModel = outputParamsModel;
            return mcuRequestParaModel;
        }

        public async Task<bool> StopMixTranCode()
        {
            var urlStr = "live/about/finish";
            Hashtable request = new Hashtable(1) { { "roomId", RoomId } };

            var result = await _serviceClient.Get<JsonResponseResultBase<string>>(urlStr, request, null);

            // Success is judged by a non-null Result string, not by the response Status.
            return result.Result != null;
        }

        public async Task<bool> UpdateMixTranCode()
        {
            var urlStr = "live/about/start";
            // Serializes the builder state as it stands at the moment of the call.
            var requestStr = BuildMcuRequest().JsonSerializeObject();
            var result = await _serviceClient.PostJson<JsonResponseResultBase<string>>(urlStr, requestStr, null, null);

            return result.Result != null;
        }
    }
}
