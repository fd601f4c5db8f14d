using System;

namespace Norlerex.Pks.Website.Areas.Account.Login
{
  public sealed class HttpsRequiredModel
  {
    public Uri HttpsUrl { get; set; }
  }
}
