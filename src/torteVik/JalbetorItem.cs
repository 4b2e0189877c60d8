using System;
using Microsoft.MediaCenter.UI;

namespace torteVik
{
  /**
   * Base of everything the pages list: categories, countries and channels.
   */
  public class JalbetorItem : ModelItem
  {
  }
}
