/*
 * Carries a single HTTPS address to the view that uses this model.
 */
using System;

namespace Norlerex.Smart.Website.Areas.Account.Login
{
  public sealed class HttpsRequiredModel
  {
    public Uri HttpsUrl { get; set; }
  }
}
