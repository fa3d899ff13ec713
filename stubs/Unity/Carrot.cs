// Stand-in for the Carrot plugin: the scripts import its namespace and use nothing of it.
namespace Carrot
{
}
