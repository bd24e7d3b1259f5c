// RoofAntiSagBase1 imports this namespace; it holds no types of its own in this library.
namespace LantaVia.Helpers.UKSPT
{
}
