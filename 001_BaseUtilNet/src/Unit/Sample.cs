namespace BaseUtil.Net.Unit
{
}
