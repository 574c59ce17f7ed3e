// Stand-in for the HeroEditor kit's data namespace: the game names it but uses none of its types.
namespace HeroEditor.Common.Data
{
}
