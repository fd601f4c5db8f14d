// Stand-in for the Alphacloud.MessagePack.AspNetCore.Formatters package (not served):
// AddMessagePack() adds MVC input and output formatters for application/x-msgpack, handing on to
// MessagePack 2.5.307 with the contractless resolver.
using System;
using System.Threading.Tasks;
using MessagePack;
using MessagePack.Resolvers;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;

namespace Alphacloud.MessagePack.AspNetCore.Formatters
{
    public static class MessagePackServiceCollectionExtensions
    {
        public const string MediaType = "application/x-msgpack";

        public static IServiceCollection AddMessagePack(this IServiceCollection services)
        {
            var options = ContractlessStandardResolver.Options;
            services.Configure<MvcOptions>(mvc =>
            {
                mvc.InputFormatters.Add(new MessagePackInputFormatter(options));
                mvc.OutputFormatters.Add(new MessagePackOutputFormatter(options));
                mvc.FormatterMappings.SetMediaTypeMappingForFormat("msgpack", MediaType);
            });
            return services;
        }
    }

    public class MessagePackInputFormatter : InputFormatter
    {
        private readonly MessagePackSerializerOptions Options;

        public MessagePackInputFormatter(MessagePackSerializerOptions options)
        {
            Options = options;
            SupportedMediaTypes.Add(MessagePackServiceCollectionExtensions.MediaType);
        }

        public override async Task<InputFormatterResult> ReadRequestBodyAsync(InputFormatterContext context)
        {
            var result = await MessagePackSerializer.DeserializeAsync(context.ModelType, context.HttpContext.Request.Body, Options, context.HttpContext.RequestAborted);
            return await InputFormatterResult.SuccessAsync(result);
        }
    }

    public class MessagePackOutputFormatter : OutputFormatter
    {
        private readonly MessagePackSerializerOptions Options;

        public MessagePackOutputFormatter(MessagePackSerializerOptions options)
        {
            Options = options;
            SupportedMediaTypes.Add(MessagePackServiceCollectionExtensions.MediaType);
        }

        public override Task WriteResponseBodyAsync(OutputFormatterWriteContext context)
        {
            var type = context.Object == null ? typeof(object) : context.ObjectType ?? context.Object.GetType();
            return MessagePackSerializer.SerializeAsync(type, context.HttpContext.Response.Body, context.Object, Options, context.HttpContext.RequestAborted);
        }
    }
}
